// Stand-in: the service contracts of Open.IdentityServer the program uses, joined to IdentityServer4 3.0.0.
using IdentityServer4.Configuration;
using IdentityServer4.Services;
using IdentityServer4.Stores;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Open.IdentityServer.Models;
using IS4 = IdentityServer4.Models;

namespace Open.IdentityServer.Services
{
    public interface IProfileService
    {
        Task GetProfileDataAsync(ProfileDataRequestContext context);
        Task IsActiveAsync(IsActiveContext context);
    }

    public interface IIdentityServerInteractionService
    {
        Task<ErrorMessage> GetErrorContextAsync(string errorId);

        /// <summary>The authorization request behind a return URL, with its client; null for any other URL.</summary>
        Task<AuthorizationRequest> GetAuthorizationContextAsync(string returnUrl);

        /// <summary>The end-session request behind a logout id, with the post-logout URI the client registered.</summary>
        Task<IS4.LogoutRequest> GetLogoutContextAsync(string logoutId);
    }

    internal class InteraccionIdentityServer(IdentityServer4.Services.IIdentityServerInteractionService interaccion, IClientStore clientes) : IIdentityServerInteractionService
    {
        public async Task<AuthorizationRequest> GetAuthorizationContextAsync(string returnUrl)
        {
            var contexto = await interaccion.GetAuthorizationContextAsync(returnUrl);
            // IdentityServer4 returns the whole authorization request, with redirect URI, scopes,
            // login hint and parameters. This stub fills only ClientId and Client. Client is null
            // when the client is not found or is disabled.
            return contexto == null ? null : new AuthorizationRequest
            {
                ClientId = contexto.ClientId,
                Client = await clientes.FindEnabledClientByIdAsync(contexto.ClientId)
            };
        }

        public Task<IS4.LogoutRequest> GetLogoutContextAsync(string logoutId) => interaccion.GetLogoutContextAsync(logoutId);

        public async Task<ErrorMessage> GetErrorContextAsync(string errorId)
        {
            var error = await interaccion.GetErrorContextAsync(errorId);
            return error == null ? null : new ErrorMessage
            {
                Error = error.Error,
                ErrorDescription = error.ErrorDescription,
                ClientId = error.ClientId,
                RequestId = error.RequestId,
                RedirectUri = error.RedirectUri,
                ResponseMode = error.ResponseMode,
                DisplayMode = error.DisplayMode,
                UiLocales = error.UiLocales
            };
        }
    }

    /// <summary>IdentityServer4 calls the program's profile service through this, for tokens and userinfo.</summary>
    internal class PerfilAdaptador<T>(T servicio) : IdentityServer4.Services.IProfileService where T : IProfileService
    {
        public async Task GetProfileDataAsync(IS4.ProfileDataRequestContext context)
        {
            var contexto = new ProfileDataRequestContext
            {
                Subject = context.Subject,
                RequestedClaimTypes = context.RequestedClaimTypes,
                IssuedClaims = context.IssuedClaims
            };
            await servicio.GetProfileDataAsync(contexto);
            context.IssuedClaims = contexto.IssuedClaims;
        }

        public async Task IsActiveAsync(IS4.IsActiveContext context)
        {
            var contexto = new IsActiveContext { Subject = context.Subject, IsActive = context.IsActive };
            await servicio.IsActiveAsync(contexto);
            context.IsActive = contexto.IsActive;
        }
    }

    /// <summary>Access tokens also carry the static audience "{issuer}/resources".</summary>
    internal class TokenServiceAudienciaEstatica(IClaimsService claims, IReferenceTokenStore referencias, ITokenCreationService creacion,
        IHttpContextAccessor contexto, ISystemClock reloj, IKeyMaterialService claves, ILogger<DefaultTokenService> logger)
        : DefaultTokenService(claims, referencias, creacion, contexto, reloj, claves, logger)
    {
        public override async Task<IS4.Token> CreateAccessTokenAsync(IS4.TokenCreationRequest request)
        {
            var token = await base.CreateAccessTokenAsync(request);
            token.Audiences.Add(token.Issuer.TrimEnd('/') + "/resources");
            return token;
        }
    }
}
