/*
 * Asynchronous OAuth2 client contract for one named service. It holds the client credentials, the
 * tokens and their expiry times. Authorization runs from the code URL through a code parser to a
 * token request built from the code, which CambiarCodigoPorToken executes. The refresh request,
 * token loading and saving follow the same pattern.
 */
using System;
using System.Threading.Tasks;
using RestSharp;

namespace PribeBex.Base.WebApi.Autorizacion.OAuth2;

public interface IClienteOAuth
{
    string NombreServicio { get; }
    string UserId { get; set; }
    string ClientId { get; set; }
    string ApplicationId { get; set; }
    string ClientSecret { get; set; }
    string AccessToken { get; set; }
    string RefreshToken { get; set; }
    DateTimeOffset? AccessTokenExpires { get; set; }
    DateTimeOffset? RefreshTokenExpires { get; set; }
    ICodeParser CodeParser { get; }
    AutorizacionOAuth2 AutorizacionOAuth2 { get; }
    string RedirectUrl { get; }

    /// <summary>
    /// ForzarPrompt asks for the consent screen even when consent was already given.
    /// </summary>
    string GetCodeUrl(bool forzarPrompt);

    /// <summary>
    /// Builds the request that exchanges an authorization code for tokens.
    /// </summary>
    RestRequest GetOauthTokenRequestDesdeCode(string Code);
    RestRequest RefreshTokenRequest();
    Task<bool> CambiarCodigoPorToken(RestRequest Request);

    Task<bool> TokensCargadosOk(bool Forzar = true);
    Task<bool> LanzarPromptAutorizacion();

    /// <summary>
    /// ForzarConsent makes loading go through the consent prompt again.
    /// </summary>
    Task<bool> CredencialesCargadasOk(bool forzarConsent);
    Task<bool> GuardarTokens();
    Task<bool> RefrescarTokens();
    void Limpiar();
}
