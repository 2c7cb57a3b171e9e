// Stand-in: the registration calls of Open.IdentityServer, handing on to IdentityServer4 3.0.0's.
using System.Security.Cryptography.X509Certificates;
using IdentityServer4.Services;
using IdentityServer4.Stores;
using Microsoft.EntityFrameworkCore;
using Open.IdentityServer.Configuration;
using Open.IdentityServer.EntityFramework.DbContexts;
using Open.IdentityServer.EntityFramework.Storage;
using Open.IdentityServer.Models;
using Open.IdentityServer.Services;
using Open.IdentityServer.Stores;
using IS4 = IdentityServer4.Models;

namespace Microsoft.Extensions.DependencyInjection
{
    public class IdentityServerBuilder(IIdentityServerBuilder interno)
    {
        internal IIdentityServerBuilder Interno { get; } = interno;
        internal List<ApiResource> Apis { get; } = new();
        internal List<ApiScope> Scopes { get; } = new();
        public IServiceCollection Services => Interno.Services;
    }

    public static class OpenIdentityServerExtensions
    {
        public static IdentityServerBuilder AddIdentityServer(this IServiceCollection services, Action<IdentityServerOptions> configurar)
        {
            var opciones = new IdentityServerOptions();
            configurar?.Invoke(opciones);
            var interno = services.AddIdentityServer((IdentityServer4.Configuration.IdentityServerOptions o) =>
            {
                foreach (var p in typeof(IdentityServer4.Configuration.IdentityServerOptions).GetProperties().Where(p => p.CanWrite))
                    p.SetValue(o, p.GetValue(opciones));
            });
            services.AddSingleton(opciones);
            services.AddTransient<Open.IdentityServer.Services.IIdentityServerInteractionService, InteraccionIdentityServer>();
            if (opciones.EmitStaticAudienceClaim)
                services.AddTransient<ITokenService, TokenServiceAudienciaEstatica>();

            var builder = new IdentityServerBuilder(interno);
            // IdentityServer4 3.0.0 knows scopes only inside API resources: each resource gets the
            // scopes that name it, with the display names and claims listed apart.
            services.AddSingleton<IEnumerable<IS4.ApiResource>>(_ => builder.Apis.Select(api =>
            {
                var recurso = new IS4.ApiResource(api.Name, api.DisplayName, api.UserClaims);
                recurso.Scopes.Clear();
                foreach (var nombre in api.Scopes)
                {
                    var scope = builder.Scopes.FirstOrDefault(s => s.Name == nombre);
                    recurso.Scopes.Add(new IS4.Scope(nombre, scope?.DisplayName ?? nombre, scope?.UserClaims ?? []));
                }
                return recurso;
            }).ToList());
            interno.AddResourceStore<InMemoryResourcesStore>();
            return builder;
        }

        public static IdentityServerBuilder AddInMemoryIdentityResources(this IdentityServerBuilder builder, IEnumerable<IdentityResource> recursos)
        {
            builder.Interno.AddInMemoryIdentityResources(recursos);
            return builder;
        }

        public static IdentityServerBuilder AddInMemoryApiResources(this IdentityServerBuilder builder, IEnumerable<ApiResource> apis)
        {
            builder.Apis.AddRange(apis);
            return builder;
        }

        /// <summary>
        /// Only scopes that some ApiResource names reach IdentityServer4, because the resources
        /// built in AddIdentityServer read this list. In the real library, an ApiScope that no
        /// resource names can still be requested by itself. Here such a scope is dropped.
        /// </summary>
        public static IdentityServerBuilder AddInMemoryApiScopes(this IdentityServerBuilder builder, IEnumerable<ApiScope> scopes)
        {
            builder.Scopes.AddRange(scopes);
            return builder;
        }

        public static IdentityServerBuilder AddInMemoryClients(this IdentityServerBuilder builder, IEnumerable<Client> clientes)
        {
            builder.Interno.AddInMemoryClients(clientes);
            return builder;
        }

        public static IdentityServerBuilder AddAspNetIdentity<TUser>(this IdentityServerBuilder builder) where TUser : class
        {
            builder.Interno.AddAspNetIdentity<TUser>();
            return builder;
        }

        public static IdentityServerBuilder AddProfileService<T>(this IdentityServerBuilder builder) where T : class, Open.IdentityServer.Services.IProfileService
        {
            builder.Services.AddTransient<T>();
            builder.Services.AddTransient<IdentityServer4.Services.IProfileService, PerfilAdaptador<T>>();
            return builder;
        }

        public static IdentityServerBuilder AddOperationalStore(this IdentityServerBuilder builder, Action<OperationalStoreOptions> configurar)
        {
            var opciones = new OperationalStoreOptions();
            configurar?.Invoke(opciones);
            builder.Services.AddSingleton(opciones);
            builder.Services.AddDbContext<PersistedGrantDbContext>(o => opciones.ConfigureDbContext?.Invoke(o));
            builder.Services.AddTransient<IPersistedGrantStore, PersistedGrantStore>();
            if (opciones.EnableTokenCleanup)
                builder.Services.AddHostedService<LimpiezaTokens>();
            return builder;
        }

        public static IdentityServerBuilder AddSigningCredential(this IdentityServerBuilder builder, X509Certificate2 certificado, string algoritmo)
        {
            builder.Interno.AddSigningCredential(certificado, algoritmo);
            return builder;
        }
    }
}
