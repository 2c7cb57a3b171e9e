namespace BelleRex
{
    /// <summary>Hosting facts the security headers need: development mode and the remote app's URL.</summary>
    public class AmbienteHosting(bool enDesarrollo, string urlSyretroRemote)
    {
        public bool EnDesarrollo { get; } = enDesarrollo;

        public string UrlSyretroRemote { get; } = urlSyretroRemote;
    }
}
