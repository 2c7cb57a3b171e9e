/*
 * Blocking twin of the asynchronous OAuth2 client contract: the same members and flow, with plain
 * bool results instead of tasks. Authorization still runs from the code URL through the code
 * parser to the code-for-token exchange, then token refresh and saving.
 */
using System;
using RestSharp;

namespace PribeBex.Base.WebApi.Autorizacion.OAuth2;

public interface IClienteOAuthSincrono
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

    string GetCodeUrl(bool forzarPrompt);

    RestRequest GetOauthTokenRequestDesdeCode(string Code);
    RestRequest RefreshTokenRequest();
    bool CambiarCodigoPorToken(RestRequest Request);

    /// <summary>
    /// Forzar defaults to true.
    /// </summary>
    bool TokensCargadosOk(bool Forzar = true);
    bool LanzarPromptAutorizacion();

    bool CredencialesCargadasOk(bool forzarConsent);
    bool GuardarTokens();
    bool RefrescarTokens();
    void Limpiar();
}
