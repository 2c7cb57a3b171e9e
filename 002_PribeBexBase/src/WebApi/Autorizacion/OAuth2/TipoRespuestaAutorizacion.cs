/*
 * Expected OAuth2 authorization response: an authorization code or an access token.
 */
namespace PribeBex.Base.WebApi.Autorizacion.OAuth2;

public enum TipoRespuestaAutorizacion {
    Code,
    AccessToken
}
