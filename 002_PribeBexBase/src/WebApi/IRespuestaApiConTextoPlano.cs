/*
 * API response holding its body as plain text with the HTTP status.
 */
using System.Net;

namespace PribeBex.Base.WebApi;

public interface IRespuestaApiConTextoPlano
{
    string TextoPlano { get; set; }
    HttpStatusCode StatusCode { get; set; }
}
