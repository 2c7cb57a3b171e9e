/*
 * Holds the state of one OAuth2 authorization: where consent starts, where the redirect arrives,
 * the code parsed from it and the resulting Token. The first constructor sets up the code flow
 * with a parser. The second sets up the access-token flow with client credentials and no parser,
 * so CodigoObtenidoOk then returns false. In the usual order, CodigoObtenidoOk stores the code,
 * TokenObtenidoOk creates the Token and TokenRefrescadoOk updates it in place, while Clear or
 * BorrarToken drops it.
 */
using System;

namespace PribeBex.Base.WebApi.Autorizacion.OAuth2
{
    public class AutorizacionOAuth2
    {
        protected ICodeParser? _codeparser;
        protected string? _codigo;
        protected Uri? _uriCleanUp;
        protected Uri _uriIniciarConsent;

        public TipoRespuestaAutorizacion TipoRespuesta { get; }

        public AutorizacionOAuth2(string urlIniciarConsent, string? urlCleanUp, ICodeParser codeParser, string nombreServicio, string aplicacionSolicitante)
        {
            // new Uri throws UriFormatException for a relative or malformed URL, so a bad consent
            // URL fails at construction.
            _uriIniciarConsent = new Uri(urlIniciarConsent);
            // A null or blank urlCleanUp leaves UriCleanUp and UrlCleanUp null.
            if (!string.IsNullOrWhiteSpace(urlCleanUp))
            {
                _uriCleanUp = new Uri(urlCleanUp);
            }
            _codeparser = codeParser;
            NombreServicio = nombreServicio;
            AplicacionSolicitante = aplicacionSolicitante;
            TipoRespuesta = TipoRespuestaAutorizacion.Code;
        }

        public AutorizacionOAuth2(string uriCleanUp, string uriIniciarConsent, bool seguro, string nombreServicio, string motivo, string aplicacionSolicitante, string clientId, string clientSecret, string scope, bool forzarConsent)
        {
            _uriCleanUp = new Uri(uriCleanUp);
            _uriIniciarConsent = new Uri(uriIniciarConsent);
            TipoRespuesta = TipoRespuestaAutorizacion.AccessToken;

            Seguro = seguro;
            NombreServicio = nombreServicio;
            Motivo = motivo;
            AplicacionSolicitante = aplicacionSolicitante;
            ClientId = clientId;
            ClientSecret = clientSecret;
            Scope = scope;
            ForzarConsent = forzarConsent;
        }

        public bool ForzarConsent { get; }

        public bool Seguro { get; }

        public string NombreServicio { get; }

        public string? Motivo { get; set; }

        public string? AplicacionSolicitante { get; }

        public string? Codigo => _codigo;

        public bool TieneCodigo => !string.IsNullOrWhiteSpace(_codigo);

        public Uri UriIniciarConsent => _uriIniciarConsent;

        public string? UrlIniciarConsent => UriIniciarConsent?.ToString();

        public Uri? UriCleanUp => _uriCleanUp;

        public string? UrlCleanUp => UriCleanUp?.ToString();

        /// <summary>
        /// Clear drops both the code and the token, whereas BorrarToken drops only the token.
        /// </summary>
        public void Clear()
        {
            _codigo = null;
            Token = null;
        }

        public bool CodigoObtenidoOk(string url)
        {
            // _codigo is passed by ref, so the parser writes the code straight into the field;
            // with a null parser the result is false.
            return _codeparser?.Parse(url, ref _codigo) ?? false;
        }

        public bool TokenObtenidoOk(string? accessToken, string? refreshToken, string? identityToken, DateTimeOffset? expires, DateTimeOffset? refreshTokenExpires, string? login)
        {
            // A blank access token is rejected and any existing Token is kept; otherwise a new
            // Token replaces the old one.
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                Token = new Token
                {
                    AccessToken = accessToken,
                    RefreshToken = refreshToken,
                    IdentityToken = identityToken,
                    Expires = expires,
                    RefreshTokenExpires = refreshTokenExpires
                };
                if (!string.IsNullOrWhiteSpace(login))
                    Token.Login = login;

                return true;
            }
            return false;
        }

        public bool TokenRefrescadoOk(string? accessToken, string? refreshToken, string? identityToken, DateTimeOffset? expires, DateTimeOffset? refreshTokenExpires, string? login)
        {
            // Updates the existing Token in place, so every holder of that object sees the change.
            // A blank identity token or login keeps the previous value, while the refresh token
            // and both expiries are overwritten, even with null.
            if (TieneToken && !string.IsNullOrWhiteSpace(accessToken))
            {
                Token.AccessToken = accessToken;
                Token.RefreshToken = refreshToken;
                Token.Expires = expires;
                Token.RefreshTokenExpires = refreshTokenExpires;
                if (!string.IsNullOrWhiteSpace(login))
                    Token.Login = login;
                if (!string.IsNullOrWhiteSpace(identityToken))
                    Token.IdentityToken = identityToken;

                return true;
            }
            return false;
        }

        public bool TieneToken => Token != null;

        public Token? Token { get; protected set; }

        public string ClientId { get; }

        public string ClientSecret { get; }

        public string Scope { get; }

        public void BorrarToken()
        {
            Token = null;
        }
    }
}
