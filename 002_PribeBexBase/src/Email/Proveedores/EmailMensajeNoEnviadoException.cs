namespace PribeBex.Base.Email.Proveedores
{
    public class EmailMensajeNoEnviadoException : Exception
    {
        /// <summary>
        /// Uses the same resource text as the credentials exception and wraps the provider's last
        /// error as the inner exception.
        /// </summary>
        public EmailMensajeNoEnviadoException(ProveedorEmailBase ProveedorEmailBase) : base(string.Format(Res.Texto.EmailCredencialesNoConfiguradasException, ProveedorEmailBase.NombreServicio), ProveedorEmailBase.UltimoError)
        {

        }
    }
}
