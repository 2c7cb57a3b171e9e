/*
 * Takes the "code" query value from a redirect URL, so "?code=abc&state=1" gives "abc"; a missing
 * or blank code returns false and leaves Codigo unchanged.
 */
using System.Web;

namespace PribeBex.Base.WebApi.Autorizacion.OAuth2
{
    public class AuthParseEstandar : ICodeParser
    {
        public bool Parse(string Entrada, ref string Codigo)
        {
            var redirectUri = new System.Uri(Entrada);
            var responseCode = HttpUtility.ParseQueryString(redirectUri.Query)["code"];
            if (string.IsNullOrWhiteSpace(responseCode))
            {
                return false;
            }
            else
            {
                Codigo = responseCode;
            }
            return true;
        }
    }
}
