namespace PribeBex.Base.Email.Proveedores
{
    public class EmailMensajeNoEnviadoException : Exception
    {
        /// <summary>
        /// Wraps the provider's last error as the inner exception.
        /// </summary>
        public EmailMensajeNoEnviadoException(ProveedorEmailBase ProveedorEmailBase) : base(string.Format(Res.Texto.EmailEmailNoEnviadoException, ProveedorEmailBase.NombreServicio), ProveedorEmailBase.UltimoError)
        {

        }
    }
}
