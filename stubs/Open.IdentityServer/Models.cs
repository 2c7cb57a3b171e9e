// Stand-in: the models of Open.IdentityServer that the program uses, over IdentityServer4 3.0.0's.
using System.Security.Claims;
using IS4 = IdentityServer4.Models;

namespace Open.IdentityServer.Models
{
    public class IdentityResource : IS4.IdentityResource
    {
    }

    public static class IdentityResources
    {
        public class OpenId : IdentityResource
        {
            public OpenId() => Copiar(new IS4.IdentityResources.OpenId(), this);
        }

        public class Profile : IdentityResource
        {
            public Profile() => Copiar(new IS4.IdentityResources.Profile(), this);
        }

        public class Email : IdentityResource
        {
            public Email() => Copiar(new IS4.IdentityResources.Email(), this);
        }

        private static void Copiar(IS4.IdentityResource origen, IdentityResource destino)
        {
            destino.Name = origen.Name;
            destino.DisplayName = origen.DisplayName;
            destino.Required = origen.Required;
            destino.Emphasize = origen.Emphasize;
            destino.UserClaims = origen.UserClaims;
        }
    }

    /// <summary>An API with the names of the scopes (listed apart, as ApiScope) that reach it.</summary>
    public class ApiResource(string name, string displayName)
    {
        public string Name { get; set; } = name;
        public string DisplayName { get; set; } = displayName;
        public ICollection<string> Scopes { get; set; } = new List<string>();
        public ICollection<string> UserClaims { get; set; } = new List<string>();
    }

    public class ApiScope(string name, string displayName)
    {
        public string Name { get; set; } = name;
        public string DisplayName { get; set; } = displayName;
        public ICollection<string> UserClaims { get; set; } = new List<string>();
    }

    public enum TokenExpiration
    {
        Sliding = IS4.TokenExpiration.Sliding,
        Absolute = IS4.TokenExpiration.Absolute
    }

    public enum TokenUsage
    {
        ReUse = IS4.TokenUsage.ReUse,
        OneTimeOnly = IS4.TokenUsage.OneTimeOnly
    }

    /// <summary>A client; consent is not asked for unless RequireConsent is set.</summary>
    public class Client : IS4.Client
    {
        public Client() => RequireConsent = false;

        public new TokenExpiration RefreshTokenExpiration
        {
            get => (TokenExpiration)base.RefreshTokenExpiration;
            set => base.RefreshTokenExpiration = (IS4.TokenExpiration)value;
        }

        public new TokenUsage RefreshTokenUsage
        {
            get => (TokenUsage)base.RefreshTokenUsage;
            set => base.RefreshTokenUsage = (IS4.TokenUsage)value;
        }
    }

    public static class GrantTypes
    {
        public static ICollection<string> Code => IS4.GrantTypes.Code;
    }

    public class Secret(string value) : IS4.Secret(value, null)
    {
    }

    public static class HashExtensions
    {
        public static string Sha256(this string input) => IS4.HashExtensions.Sha256(input);
    }

    public class ErrorMessage : IS4.ErrorMessage
    {
    }

    public class AuthorizationRequest : IS4.AuthorizationRequest
    {
        /// <summary>
        /// This Client is typed as IdentityServer4's own Client, not the Client class of this
        /// namespace. As a result, RefreshTokenExpiration and RefreshTokenUsage come back as
        /// IdentityServer4's enums.
        /// </summary>
        public IS4.Client Client { get; set; }
    }

    public class ProfileDataRequestContext
    {
        public ClaimsPrincipal Subject { get; set; }
        public IEnumerable<string> RequestedClaimTypes { get; set; }
        public List<Claim> IssuedClaims { get; set; } = new();
    }

    public class IsActiveContext
    {
        public ClaimsPrincipal Subject { get; set; }
        public bool IsActive { get; set; } = true;
    }
}

namespace Open.IdentityServer.Test
{
    public class TestUser : IdentityServer4.Test.TestUser
    {
    }
}

namespace Open.IdentityServer.Hosting
{
    /// <summary>The facade's middleware type: UseIdentityServer hands requests on to IdentityServer4's.</summary>
    public class IdentityServerMiddleware
    {
    }
}

namespace Open.IdentityServer
{
    public static class IdentityServerConstants
    {
        public const string ExternalCookieAuthenticationScheme = IdentityServer4.IdentityServerConstants.ExternalCookieAuthenticationScheme;

        public static class ClaimValueTypes
        {
            public const string Json = IdentityServer4.IdentityServerConstants.ClaimValueTypes.Json;
        }
    }
}

namespace Open.IdentityServer.Configuration
{
    public class IdentityServerOptions : IdentityServer4.Configuration.IdentityServerOptions
    {
        /// <summary>Access tokens also carry the audience "{issuer}/resources".</summary>
        public bool EmitStaticAudienceClaim { get; set; }
    }

    public class AuthenticationOptions : IdentityServer4.Configuration.AuthenticationOptions
    {
    }
}
