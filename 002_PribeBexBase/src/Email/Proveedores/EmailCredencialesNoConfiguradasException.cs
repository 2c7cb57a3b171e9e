/*
 * Exception whose message is a localized template filled in with the name of the provider whose
 * credentials are not configured.
 */
namespace PribeBex.Base.Email.Proveedores
{
    public class EmailCredencialesNoConfiguradasException : Exception
    {
        public EmailCredencialesNoConfiguradasException(ProveedorEmailBase ProveedorEmailBase) : base(string.Format(Res.Texto.EmailCredencialesNoConfiguradasException, ProveedorEmailBase.NombreServicio))
        {

        }
    }
}
