/*
 * Exception that carries a fixed localized Gmail connection message and wraps the exception given
 * to it.
 */
namespace PribeBex.Base.Email.Objetos.GMail
{
    public class GMailConexionException : Exception
    {
        public GMailConexionException(System.Exception InnerException) : base(PribeBex.Base.Res.Texto.MensajeErrorGmailConexion, InnerException)
        {

        }
    }
}
