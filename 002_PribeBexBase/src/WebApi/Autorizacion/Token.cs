/*
 * Holds the tokens from one authorization; AutorizacionOAuth2 creates it and later refreshes
 * overwrite its properties in place.
 */
using System;

namespace PribeBex.Base.WebApi.Autorizacion
{
    public class Token
    {
        public string? AccessToken { get; set; }

        public string? RefreshToken { get; set; }

        public string? IdentityToken { get; set; }

        public DateTimeOffset? Expires { get; set; }

        public DateTimeOffset? RefreshTokenExpires { get; set; }

        public string? Login { get; set; }
    }
}
