namespace PribeBex.Base.Shared
{
    /// <summary>
    /// Aqui deben ser informaciones obtenidas desde el host remoto
    /// No desde el host del servidor api de Syretro
    /// </summary>
    public class HostModel
    {
        /// <summary>
        /// Values describe the remote client host.
        /// </summary>
        public string Ip { get; set; }
        public string NombreHost { get; set; }
        public string NombrePc { get; set; }
    }
}
