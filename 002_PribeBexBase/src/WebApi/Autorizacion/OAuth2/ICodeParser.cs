/*
 * Extracts an authorization code from input text. It returns success and writes the code through
 * the ref parameter.
 */
using System.Web;

namespace PribeBex.Base.WebApi.Autorizacion.OAuth2;

public interface ICodeParser
{
    bool Parse(string Entrada, ref string Codigo);
}
