namespace PribeBex.Srv.Models
{
    /// <summary>The "Credenciales" settings section.</summary>
    public class Credenciales
    {
        /// <summary>Gmail credentials for mailing users (Google OAuth2 JSON, encrypted).</summary>
        public string Gmail { get; set; }

        public bool TieneGmail => !string.IsNullOrWhiteSpace(Gmail);
    }
}
