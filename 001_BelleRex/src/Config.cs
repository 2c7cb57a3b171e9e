/*
 * Sets up an identity and token server. ConfigBelleRex builds the fixed identity resources, API
 * resources, API scopes and three clients. ConfigureServicesIdentity registers these in memory
 * with IdentityServer, while user accounts, roles, codes and refresh tokens live in SQL Server
 * through Entity Framework. It also reads settings (remote app URL, client secret, external-only
 * login, Google credentials, connection string), adds optional Google sign-in and a signing
 * certificate from a PFX or PEM pair, and then builds the app. ConfigurePipeline must then run on
 * that built app to add the middleware in its required order.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authentication.Google;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using PribeBex.Srv.Models.Identity;
using Open.IdentityServer.Models;
using Open.IdentityServer.EntityFramework.Storage;
using Open.IdentityServer.Test;
using BelleRex.Data;
using Microsoft.Extensions.Configuration;
using System;
using Microsoft.AspNetCore.Http;
using PribeBex.Srv.Models;
using BelleRex.Pages;
using System.Text.Json;
using BelleRex.Services;
using Open.IdentityServer;
using Microsoft.Extensions.Hosting;
using PribeBex.Srv;
using PribeBex.Srv.Res;
using Microsoft.Extensions.FileProviders;
using Serilog;
using System.IO;
using BelleRex.Pages.Portal;
using Open.IdentityServer.EntityFramework.DbContexts;

namespace BelleRex
{
    public class ConfigBelleRex
    {
        /// <summary>
        /// Name of the identity resource that maps to the "role" claim. The Pocket and InHouse
        /// clients request it by this constant, while the Remote client does not list it among its
        /// allowed scopes.
        /// </summary>
        private const string SCOPE_ROLE = "roles";
        /// <summary>
        /// Logo paths are relative to this server's root, so they resolve against the static files
        /// served by UseStaticFiles in ConfigurePipeline.
        /// </summary>
        private const string URILogoPredeterminado = "/logos/Default.svg";
        private const string URILogoSyretroPocket = "/logos/SyretroPocket.svg";
        private const string URILogoSyretroRemote = "/logos/SyretroRemote.svg";

        /// <summary>
        /// A new list is built on each read. It is read once, when passed to
        /// AddInMemoryIdentityResources. Descriptions are nulled, so only the display names are
        /// shown. The custom resource ties the scope name "roles" to the "role" claim type, so a
        /// client granted that scope gets the user's role claims.
        /// </summary>
        public static IEnumerable<IdentityResource> Ids =>
            new List<IdentityResource>
            {
                new IdentityResources.OpenId()
                {
                    // Display names come from the Texto resource strings, except email and roles,
                    // which are fixed text.
                    DisplayName = Texto.IdentityResourceOpenIdDisplayName,
                    Description = null
                },
                new IdentityResources.Profile()
                {
                    DisplayName = Texto.IdentityResourceProfileDisplayName,                    
                    Description = null,
                    Required = true
                },
                new IdentityResources.Email()
                {
                    DisplayName = "Dirección email",                    
                    Description = null,
                    Required = true
                },
                new IdentityResource()
                {
                    Name = SCOPE_ROLE,
                    DisplayName = "Roles",
                    ShowInDiscoveryDocument = true,
                    UserClaims = new List<string> { "role" },
                    Description = null,
                    Required = true
                }
            };

        /// <summary>
        /// Each API resource lists exactly one scope with its own name, and that name must match an
        /// entry in ApiScopes. UserClaims names the user claims placed in access tokens meant for
        /// that API. For example, a token whose audience is api.stg carries role, name, email,
        /// given_name and family_name.
        /// </summary>
        public static IEnumerable<ApiResource> Apis =>
            new List<ApiResource>
            {
                new ApiResource("api.stg", Texto.ApiResourceApiDisplayName)
                {
                    // This scope string must equal the ApiScope name and the entry in a client's
                    // AllowedScopes, or the scope is not linked to this resource.
                    Scopes= new List<string>(){"api.stg"},
                    UserClaims= new List<string>(){"role", "name", "email","given_name", "family_name"}
                },
                new ApiResource("api.inhouse", Texto.ApiResourceApiInHouseDisplayName)
                {
                    Scopes= new List<string>(){"api.inhouse"},
                    UserClaims= new List<string>(){"role", "name", "email","given_name", "family_name" }
                },
                new ApiResource("api.ipn", Texto.ApiResourceApiIpnDisplayName)
                {
                    Scopes= new List<string>(){"api.ipn"},
                    UserClaims= new List<string>(){"role", "name", "email","given_name", "family_name" }
                },
            };

        /// <summary>
        /// syretroRemoteUrl feeds only the Remote client's URLs. secret is hashed with SHA-256 and
        /// is the Pocket client's only secret. enableLocalLogin is copied to all three clients, so
        /// setting SoloLoginExterno turns off username and password login for every client at once.
        /// </summary>
        public static IEnumerable<Client> Clients(string syretroRemoteUrl, string secret, bool enableLocalLogin)
        {
            // Remote and InHouse are browser clients: code flow with PKCE, no secret, and CORS
            // origins listed so the browser can call the token endpoint. Pocket authenticates with
            // the secret instead. Its access tokens last 3600 seconds (1 hour). Its refresh tokens
            // slide: each use extends them by 5184000 seconds (60 days), and
            // AbsoluteRefreshTokenLifetime 0 sets no fixed cap. Only Remote and Pocket set
            // AllowOfflineAccess, so InHouse gets no refresh tokens.
            return new List<Client>
            {
                new Client
                {
                    // The redirect, post-logout and CORS addresses are all built from
                    // syretroRemoteUrl, so it must have no trailing slash. If it did, the
                    // callback would become a double-slash path that no longer matches what the
                    // app sends.
                    ClientId = "SyretroRemote.Web",
                    ClientUri = syretroRemoteUrl,
                    ClientName = "Syretro Remote",
                    AllowedGrantTypes = GrantTypes.Code,
                    EnableLocalLogin    = enableLocalLogin,
                    RequirePkce = true,
                    RequireClientSecret = false,
                    LogoUri = URILogoSyretroRemote,
                    AllowedScopes =
                    {
                        "openid",
                        "profile",
                        "email",                                                
                        "api.stg"
                    },
                    RedirectUris           = {  $"{syretroRemoteUrl}/authentication/login-callback" },
                    PostLogoutRedirectUris = {  syretroRemoteUrl, syretroRemoteUrl + "/home" },
                    AllowedCorsOrigins     = {  syretroRemoteUrl },
                    ConsentLifetime = null,
                    RequireConsent = false,
                    Enabled = true,
                    AllowOfflineAccess = true,
                    AlwaysIncludeUserClaimsInIdToken = true
                },
                new Client
                {
                    ClientId = "SyretroPocket",                    
                    ClientName = "Syretro Pocket",
                    LogoUri = URILogoSyretroPocket,
                    AllowedGrantTypes = GrantTypes.Code,
                    AccessTokenLifetime = 3600,
                    ClientSecrets = {
                        new Secret(secret.Sha256())
                    },
                    EnableLocalLogin    = enableLocalLogin,
                    RequirePkce = false,
                    AllowedScopes =
                    {
                        "openid",
                        "profile",
                        "email",
                        SCOPE_ROLE,
                        "api.stg"
                    },
                    RedirectUris           = {
                        "antarepocket://oauthredirect/",
                        "https://www.vendor.example/oauthredirect/",
                        "https://app.dev.example:44399/swagger/oauth2-redirect.html"
                    },
                    AlwaysIncludeUserClaimsInIdToken = true,
                    AllowOfflineAccess = true,
                    RefreshTokenExpiration = TokenExpiration.Sliding,
                    AbsoluteRefreshTokenLifetime = 0,
                    SlidingRefreshTokenLifetime = 5184000,
                    RefreshTokenUsage = TokenUsage.ReUse,
                    UpdateAccessTokenClaimsOnRefresh = true,
                    AllowAccessTokensViaBrowser = true,
                },
                new Client
                {
                    ClientId = "SyretroInHouse.Web",
                    ClientName = "Licencias Syretro Systems",
                    ClientUri = "https://licenses.example",

                    // code flow + pkce (because it's a SPA), PKCE to guard against authorization code interception.
                    AllowedGrantTypes = GrantTypes.Code,

                    EnableLocalLogin    = enableLocalLogin,
                    RequirePkce = true,
                    RequireClientSecret = false,               
                    LogoUri = URILogoPredeterminado,
                    AllowedScopes =
                    {
                        "openid",
                        "profile",
                        "email",
                        SCOPE_ROLE,
                        "api.inhouse"
                    },

                    // where to redirect to after login
                    RedirectUris           = {
                        "https://app.dev.example:44399/authentication/login-callback",
                        "https://licenses.example/authentication/login-callback",
                    },
                    PostLogoutRedirectUris = { "https://app.dev.example:44399", "https://licenses.example", "https://www.vendor.example" },
                    AllowedCorsOrigins     = { "https://app.dev.example:44399", "https://licenses.example", "https://www.vendor.example" },  
                    ConsentLifetime = null,
                    RequireConsent = false,
                    Enabled = true,
                    AlwaysIncludeUserClaimsInIdToken = true
                }
            };
        }

        /// <summary>
        /// Scopes a client can request. Each name here is tied to the ApiResource that lists it,
        /// and a client asking for a scope not defined here is refused.
        /// </summary>
        public static IEnumerable<ApiScope> ApiScopes =>
            new List<ApiScope>
            {
                new ApiScope("api.stg", Texto.ApiResourceApiDisplayName),
                new ApiScope("api.inhouse", Texto.ApiResourceApiInHouseDisplayName),
                new ApiScope("api.ipn", Texto.ApiResourceApiIpnDisplayName)
            };
    }

    /// <summary>
    /// The two methods below are meant to run in sequence: ConfigureServicesIdentity registers
    /// services and returns the built app, then ConfigurePipeline adds middleware to that app.
    /// </summary>
    internal static class HostingExtensions
    {
        /// <summary>
        /// args is used only for the connection string lookup. Every other setting comes from
        /// b.Configuration.
        /// </summary>
        public static WebApplication ConfigureServicesIdentity(this WebApplicationBuilder b, string[] args)
        {
            var s = b.Services;
            var c = b.Configuration;            
            var env = b.Environment;

            s.AddRazorPages();            

            // GetSection returns an empty section rather than null when the key is absent. In that
            // case Credenciales binds with default values.
            var credSec = c.GetSection("Credenciales");
            s.Configure<Credenciales>(credSec);            
            // When UrlSyretroRemote is absent, the fixed fallback is used. The same value reaches
            // both the Remote client and AmbienteHosting.
            var urlSyretroRemote = c.GetValue<string>("UrlSyretroRemote") ?? "https://app.remote.example";
            // Becomes the Pocket client's secret. A fixed fallback string is used when
            // CodigoServer is not configured.
            var codigoServer= c.GetValue<string>("CodigoServer")?? "CODIGO_SERVER_PLACEHOLDER";   
            // GetValue<bool> yields false for a missing key, so local login stays enabled unless
            // SoloLoginExterno is explicitly true.
            var habilitarLoginLocal = !c.GetValue<bool>("SoloLoginExterno");

            // One shared instance records whether the host runs in Development and which remote
            // URL is in use.
            s.AddSingleton(new AmbienteHosting(env.IsDevelopment(), urlSyretroRemote));
            s.AddScoped<SecurityHeadersAttribute>();
            
            // Under IIS, Windows authentication keeps the display name "Windows" but is not
            // applied to requests automatically.
            s.Configure<IISOptions>(iis =>
            {
                iis.AuthenticationDisplayName = "Windows";
                iis.AutomaticAuthentication = false;
            });

            // Only a length of at least 6 is enforced, so a password like "abcdef" is accepted.
            // Role claims use ClaimTypes.Role as their type, so role checks read claims of that
            // type.
            s.Configure<IdentityOptions>(options =>
            {
                options.Password.RequireDigit = false;
                options.Password.RequiredLength = 6;
                options.Password.RequireLowercase = false;
                options.Password.RequireNonAlphanumeric = false;
                options.Password.RequireUppercase = false;
                options.ClaimsIdentity.RoleClaimType = System.Security.Claims.ClaimTypes.Role;
            });

            // One connection string serves the Identity, configuration and operational contexts,
            // so all of their tables share one database.
            var connectionString = LineaDeComandos.ObtenerConnectionString(c, args, "DefaultConnection");

            // SingleQuery loads related collections in a single SQL statement rather than
            // splitting them into several queries.
            s.AddDbContext<ApplicationDbContext>(options =>
                options.UseSqlServer(connectionString, o => o.UseQuerySplittingBehavior(QuerySplittingBehavior.SingleQuery)), ServiceLifetime.Scoped);

            s.AddCors();

            // The user and role stores are the generic EF ones keyed by Guid. That key type has to
            // match ApplicationUser and ApplicationRole. The default token providers supply tokens
            // such as those for password reset and email confirmation.
            s.AddIdentity<ApplicationUser, ApplicationRole>()
                .AddEntityFrameworkStores<ApplicationDbContext>()
                .AddUserStore<UserStore<ApplicationUser,ApplicationRole,ApplicationDbContext, Guid>>()
                .AddRoleStore<RoleStore<ApplicationRole, ApplicationDbContext, Guid>>()
                .AddDefaultTokenProviders();

            // Registered after AddIdentity, so this factory is the one resolved when claims
            // principals are built for users.
            s.AddScoped<IUserClaimsPrincipalFactory<ApplicationUser>, AppClaimsPrincipalFactory>();

            // Migrations for the IdentityServer contexts are looked up in this program's own
            // assembly.
            string migrationsAssembly = typeof(Program).Assembly.FullName;

            // The clients listed by the portal, in the same database.
            s.AddDbContext<ConfigurationDbContext>(options =>
                options.UseSqlServer(connectionString, o => o.MigrationsAssembly(migrationsAssembly)));
            // Scoped to match the scoped ConfigurationDbContext it works with.
            s.AddScoped<ClientRepository>();
            // The builder is kept in a variable because the signing credential is added to it
            // after the Google setup below.
            var identityServerBuilder = s.AddIdentityServer(options =>
            {
                // All four event categories are raised, so successes, failures, errors and
                // information reach whatever event sink is registered.
                options.Events.RaiseErrorEvents = true;
                options.Events.RaiseInformationEvents = true;
                options.Events.RaiseFailureEvents = true;
                options.Events.RaiseSuccessEvents = true;
                // Access tokens get a fixed audience claim based on the issuer, in addition to any
                // API resource audiences.
                options.EmitStaticAudienceClaim = true;

                // The sign-in cookie lasts 10 hours and is renewed by activity, so a user who
                // keeps using the site within that window stays signed in.
                options.Authentication = new Open.IdentityServer.Configuration.AuthenticationOptions()
                {
                    CookieLifetime = TimeSpan.FromHours(10),
                    CookieSlidingExpiration = true                    
                };

            }).AddInMemoryIdentityResources(ConfigBelleRex.Ids)
              .AddInMemoryApiResources(ConfigBelleRex.Apis)
              .AddInMemoryApiScopes(ConfigBelleRex.ApiScopes)
              .AddInMemoryClients(ConfigBelleRex.Clients(urlSyretroRemote, codigoServer, habilitarLoginLocal))
              .AddAspNetIdentity<ApplicationUser>()
              .AddProfileService<RoleClaimsProfileService>()
              // this adds the operational data from DB (codes, tokens, consents)
              .AddOperationalStore(options =>
              {
                  // Codes, refresh tokens and consents go to SQL Server. Clients and resources
                  // stay in memory and are rebuilt from ConfigBelleRex on each start.
                  options.ConfigureDbContext = builder =>
                  {
                      // The operational store uses the same connection string and migrations
                      // assembly as the other contexts.
                      builder.UseSqlServer(connectionString,
                          sqlOptions => {
                              sqlOptions.MigrationsAssembly(migrationsAssembly);                              
                              // Same single-query loading as the Identity context.
                              sqlOptions.UseQuerySplittingBehavior(QuerySplittingBehavior.SingleQuery);
                          });
                  };
                  // Expired codes and tokens are removed from the database every 7200 seconds (2
                  // hours).
                  options.EnableTokenCleanup = true;
                  options.TokenCleanupInterval = 7200; // interval in seconds (default is 3600)
              })
              ;

            // Authentication Google
            var googleOpenId = credSec?.GetSection("GoogleOpenId");
            // This null test always passes because of GetSection's behavior. The real gate is the
            // two nested checks, so Google sign-in is added only when both Client and Secret are
            // configured.
            if (googleOpenId != null)
            {
                var clientId = googleOpenId.GetValue<string>("Client");
                if (clientId != null)
                {
                    var clientSecret = googleOpenId.GetValue<string>("Secret");
                    if (clientSecret != null)
                    {
                        s.AddAuthentication().AddGoogle(options =>
                        {
                            // The Google result is stored in IdentityServer's external cookie
                            // until the external-login callback turns it into a local session.
                            options.SignInScheme = IdentityServerConstants.ExternalCookieAuthenticationScheme;
                            options.ClientId = clientId;
                            options.ClientSecret = clientSecret;
                        });
                    }
                }
            }

            // setup Signing Credentials (.PFX or PEM)

            string pfxPath = Path.Combine(env.ContentRootPath, "zRsaCert.pfx");

            // A PFX file in the content root takes precedence. Otherwise the PEM certificate and
            // key files named by SeedCert for this environment are used.
            if (File.Exists(pfxPath))
            {
                Log.Information("Ruta PFX: " + pfxPath);
                // UserKeySet places the private key in the current user's key store instead of the
                // machine store.
                var cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(pfxPath, 
                    "PFX_PASSWORD_PLACEHOLDER", 
                    System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.UserKeySet);    
                identityServerBuilder.AddSigningCredential(cert, "RS256");
            }
            else
            {
                var certPath = Path.Combine(env.ContentRootPath, SeedCert.ArchivoPemCert(env));
                var keyPath  = Path.Combine(env.ContentRootPath, SeedCert.ArchivoPemKey(env));

                if (!File.Exists(certPath) || !File.Exists(keyPath))
                {
                    // Runs when either PEM file is missing. The reads below throw if this call
                    // does not leave both files in place.
                    SeedCert.EnsureSeedCert(System.Environment.MachineName, env);
                }

                var certPem = File.ReadAllText(certPath);
                var keyPem  = File.ReadAllText(keyPath);

                // CreateFromPem pairs the certificate with its private key, so the resulting
                // certificate can sign tokens.
                var cert = System.Security.Cryptography.X509Certificates.X509Certificate2.CreateFromPem(
                    certPem.AsSpan(), keyPem.AsSpan());

                // RS256 needs an RSA key, so the PEM key file must hold one. Otherwise signing fails.
                identityServerBuilder.AddSigningCredential(cert,
                    "RS256");
            }

            // Building ends service registration. Anything added to services after this point has
            // no effect on the app.
            return b.Build();
        }

        /// <summary>
        /// The order of middleware here matters: routing must come before IdentityServer and
        /// authorization, and authentication must come before authorization.
        /// </summary>
        public static WebApplication ConfigurePipeline(this WebApplication app)
        {
            // Added first so it logs and times every request handled by the middleware that
            // follows.
            app.UseSerilogRequestLogging();

            if (app.Environment.IsDevelopment())
            {
                // Detailed exception pages appear only in Development.
                app.UseDeveloperExceptionPage();
            }

            // Static files are served before authentication and authorization, so files such as
            // the logos load without sign-in.
            app.UseStaticFiles();

            app.UseRouting();
            
            // Placed after UseRouting so the IdentityServer endpoints and sign-in handling apply
            // to routed requests.
            app.UseIdentityServer();            

            app.UseAuthentication();
            app.UseAuthorization();

            // Every Razor page requires an authenticated user unless the page itself allows
            // anonymous access.
            app.MapRazorPages()
                .RequireAuthorization();            

            return app;
        }
    }
}
