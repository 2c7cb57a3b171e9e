/*
 * Serves as the base for REST API clients: it holds OAuth2-style credentials and tokens, and
 * builds RestSharp requests that carry them. InstanciarRestClient creates and caches one
 * RestClient per base URL, all sharing one HttpClient and the JSON options from
 * JsonSerializerOptions. PrepararRequest creates each request and, through
 * ActualizarTokensEnRequest, places AccessToken where UbicacionAutorizacion says. EstablecerToken
 * and TokenResultante copy token state in and out of the instance, and Limpiar resets it. Dispose
 * clears the client cache and disposes the HttpClient only if this class created it.
 */
using PribeBex.Base.Log;
using RestSharp;
using RestSharp.Authenticators.Digest;
using RestSharp.Serializers.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Text.Json;
using System.Text.Json.Serialization;
using PribeBex.Base.WebApi.Autorizacion;
using PribeBex.Base.WebApi.Autorizacion.OAuth2;
using PribeBex.Base.Utils;
using PribeBex.Base.Res;

namespace PribeBex.Base.WebApi
{
    public class WebApiClientBase : IDisposable
    {
        public const string UrlAplicacionSyretroNet = "https://www.aplicacion.example";
        public const string UrlCleanup = "http://localhost:1976/PribeBexCleanup/";
        /// <summary>
        /// Cache of RestClients keyed by the exact base URL string, so two spellings of the same
        /// address (for example with and without a trailing slash) get separate clients.
        /// </summary>
        protected ConcurrentDictionary<string, RestClient> Clientes = new ConcurrentDictionary<string, RestClient>();
        protected AutorizacionOAuth2? _autorizacionOAuth2;
        protected HttpClient? _httpClient;
        /// <summary>
        /// Null leaves the RestClient's default timeout; it is read only when a client for a URL is
        /// first created.
        /// </summary>
        protected int? MaxRequestTimeOutSeconds = null;
        ICodeParser? _codeParser;
        /// <summary>
        /// Set only by InternalHttpClient when it creates the HttpClient itself, so an HttpClient
        /// assigned to _httpClient beforehand is not disposed here.
        /// </summary>
        bool _disposeHttpClient = false;
        string? _tituloCuenta;
        string? _tituloServicio;
        UbicacionAutorizacion _ubicacionAutorizacion;
        string? _urlAleatorioLocal;
        private bool disposedValue;
        private bool _dumpearContenido = true;
        public string UserPassword { get; set; } = null!;
        public string? AccessToken { get; set; }
        public DateTimeOffset? AccessTokenExpires { get; set; }
        public virtual string? ApiBaseUrl { get; set; }
        public string? ApplicationId { get; set; }
        public string AuthorityBaseUrl { get; set; } = null!;

        public virtual AutorizacionOAuth2 AutorizacionOAuth2
        {
            get
            {
                // The OAuth2 helper is built on first access from the current code URL, redirect
                // URL, parser and MotivoAutorizacion. Limpiar clears it, so the next access
                // rebuilds it with current values.
                return _autorizacionOAuth2 ?? (_autorizacionOAuth2 = new AutorizacionOAuth2(GetCodeUrl(true)!,
                    RedirectUrl!, CodeParser, TituloServicio, Texto.PribeBex) { Motivo = MotivoAutorizacion });
            }
        }

        /// <summary>
        /// Reads true while Depurar is true, whatever was assigned, so setting it to false silences
        /// payload logging only when debugging is off.
        /// </summary>
        protected bool DumpearContenido
        {
            get => _dumpearContenido || Depurar;
            set => _dumpearContenido = value;
        }

        public string? ClientId { get; set; }
        public string ClientSecret { get; set; } = null!;

        public virtual ICodeParser CodeParser
        {
            get => _codeParser ?? (_codeParser = new AuthParseEstandar());
        }

        public bool ConfiarSiempreEnServidor { get; set; }
        public bool Depurar { get; set; }
        // Matches the default UbicacionAutorizacion (HeaderAuthorizationBearer) until that is set.
        public string? FormatoAutorizacion { get; set; } = "Bearer {0}";
        public bool ModoCamelCase { get; protected set; } = false;
        public string? MotivoAutorizacion { get; set; } = null!;
        public string? NombreAplicacionSolicitante { get; protected set; }

        public string NombreParametroAccessToken
        {
            get => "access_token";
        }

        public string? NombreServicio { get; protected set; }
        public bool PermitirConsent { get; set; }
        public bool PermitirCreacionRespuestaTextoPlano { get; set; }
        public List<string>? RedirectUrlAutorizados { get; set; }
        public virtual string RedirectUrl { get; protected set; } = UrlCleanup;
        public string? RefreshToken { get; set; }
        public DateTimeOffset? RefreshTokenExpires { get; set; }
        public string? Scope { get; set; } = null!;

        /// <summary>
        /// Falls back through a chain: a non-blank account title, else TituloServicio, which in
        /// turn falls back to NombreServicio.
        /// </summary>
        public string? TituloCuenta
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_tituloCuenta)) return _tituloCuenta;
                return TituloServicio;
            }
            protected set => _tituloCuenta = value;
        }

        public string? TituloServicio
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_tituloServicio)) return _tituloServicio;
                return NombreServicio;
            }
            protected set => _tituloServicio = value;
        }

        /// <summary>
        /// Setting the location also overwrites FormatoAutorizacion: Bearer gives "Bearer {0}",
        /// ApiKey gives "ApiKey {0}", and any other value gives "{0}". Assign a custom format after
        /// setting this, not before.
        /// </summary>
        public UbicacionAutorizacion UbicacionAutorizacion
        {
            get => _ubicacionAutorizacion;
            set
            {
                _ubicacionAutorizacion = value;
                FormatoAutorizacion = _ubicacionAutorizacion switch
                {
                    UbicacionAutorizacion.HeaderAuthorizationBearer => "Bearer {0}",
                    UbicacionAutorizacion.HeaderAuthorizationApiKey => "ApiKey {0}",
                    _ => "{0}",
                };
            }
        }

        public bool UsarTls12 { get; set; }
        public string? UserId { get; set; }
        public bool UtilizaTokens { get; protected set; } = true;

        /// <summary>
        /// Built on first read from the loopback address and a port from Tcp.GetRandomUnusedPort,
        /// then cached, so every later read returns the same URL and port.
        /// </summary>
        protected string UrlAleatorioLocal
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this._urlAleatorioLocal))
                    this._urlAleatorioLocal = $"http://{System.Net.IPAddress.Loopback}:{Tcp.GetRandomUnusedPort()}/";

                return this._urlAleatorioLocal;
            }
        }
        protected int MaxIntentos { get; set; } = 8;

        /// <summary>
        /// Returns the escaped prompt value, for example "select_account consent" becomes
        /// "select_account%20consent".
        /// </summary>
        protected static string ValorQueryStringOauthPrompt(bool forzarPrompt)
        {
            return Uri.EscapeDataString(forzarPrompt ? "select_account consent" : "consent");
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public virtual ILanzadorConsent GetLanzadorConsent() => new LanzadorConsent();

        public virtual RestRequest GetOauthTokenRequestDesdeCode(string Code)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Resets identity, tokens and the cached OAuth2 helper. Expiry properties and the cached
        /// RestClients are left as they are.
        /// </summary>
        public virtual void Limpiar()
        {
            UserId = null;
            _autorizacionOAuth2 = null;
            AccessToken = null;
            RefreshToken = null;
        }

        public virtual RestRequest RefreshTokenRequest()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A blank candidate leaves RedirectUrl unchanged. With an authorized list, the first entry
        /// starting with the candidate (case-insensitive) wins, else the first entry. For example,
        /// candidate "b" with list ["a/cb", "b/x"] gives "b/x", and candidate "c" gives "a/cb".
        /// Without a list the candidate is used as given.
        /// </summary>
        protected void AsegurarRedirectUrl(string? candidato)
        {
            if (!string.IsNullOrWhiteSpace(candidato))
            {
                if (RedirectUrlAutorizados?.Any() ?? false)
                {
                    var similar = RedirectUrlAutorizados.FirstOrDefault(u => u.StartsWith(candidato, StringComparison.InvariantCultureIgnoreCase));
                    this.RedirectUrl = string.IsNullOrWhiteSpace(similar) ? RedirectUrlAutorizados.First() : similar;
                }
                else this.RedirectUrl = candidato;
            }
        }

        /// <summary>
        /// disposedValue makes repeated calls do nothing. Clearing the dictionary drops the cached
        /// RestClients, and the shared HttpClient is disposed only when this instance created it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Free Disposable Resources and Set Large Fields to null.

                    Clientes.Clear();

                    if (_disposeHttpClient)
                        _httpClient!.Dispose();
                }

                disposedValue = true;
            }
        }

        public virtual string? GetCodeUrl(bool forzarPrompt)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// UserId is replaced only when the token carries a non-blank Login, so a refresh without
        /// Login keeps the current user.
        /// </summary>
        protected void EstablecerToken(Token token)
        {
            AccessToken = token.AccessToken;
            RefreshToken = token.RefreshToken;
            AccessTokenExpires = token.Expires;
            RefreshTokenExpires = token.RefreshTokenExpires;

            if (!string.IsNullOrWhiteSpace(token.Login))
                UserId = token.Login;
        }
        /// <summary>
        /// A null BaseUrl uses ApiBaseUrl. Timeout, digest credentials and JSON options are
        /// captured when the client for a URL is first built, so later changes to
        /// MaxRequestTimeOutSeconds, UserId, UserPassword or ModoCamelCase do not reach an already
        /// cached client. Under contention GetOrAdd may run the factory more than once and keep
        /// only one result.
        /// </summary>
        protected RestClient InstanciarRestClient(string? BaseUrl = null)
        {
            string urlDestino = BaseUrl ?? ApiBaseUrl!;

            return Clientes.GetOrAdd(urlDestino,
                (urlDestino) =>
                {
                    var _localHttpClient = InternalHttpClient();
                    var disposeHttpClient = false;

                    void configSeriliazation(RestSharp.Serializers.SerializerConfig s) => s.UseSystemTextJson(JsonSerializerOptions());

                    // disposeHttpClient is false, so the RestClient never disposes the shared
                    // HttpClient; its lifetime stays with this class's Dispose.
                    var restClient = new RestClient(_localHttpClient, disposeHttpClient, r =>
                    {
                        if (MaxRequestTimeOutSeconds is int seconds)
                            r.Timeout = TimeSpan.FromSeconds(seconds);

                        r.BaseUrl = new(urlDestino);

                        if (UbicacionAutorizacion == UbicacionAutorizacion.HeaderAuthorizationDigest)
                            r.Authenticator = new DigestAuthenticator(UserId, UserPassword);
                    }, configSeriliazation);

                    PostConfigurarNuevoRestClient(restClient);

                    return restClient;
                });
        }
        protected virtual void PostConfigurarNuevoRestClient(RestClient restClient)
        {
            
        }
        /// <summary>
        /// Lazily creates one HttpClient, which every RestClient built by InstanciarRestClient then
        /// shares.
        /// </summary>
        protected virtual HttpClient InternalHttpClient()
        {
            if (_httpClient is null)
            {
                _httpClient = new HttpClient();
                _disposeHttpClient = true;
            }

            return _httpClient;
        }

        /// <summary>
        /// Builds a new options object on each call, so ModoCamelCase is read at call time.
        /// Indented output is the default.
        /// </summary>
        protected virtual JsonSerializerOptions JsonSerializerOptions(bool identado = true)
        {
            var jsonSerializerOption = new JsonSerializerOptions()
            {
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, // no incluir en Json Out los campos nulos
                PropertyNameCaseInsensitive = true, // Permite acceso caseinsensitive. De todas formas, tenemos que usar las clases Serializar/Deserializar
            };

            if (this.ModoCamelCase)
                jsonSerializerOption.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;

            if (identado)
                jsonSerializerOption.WriteIndented = true;

            return jsonSerializerOption;
        }
        /// <summary>
        /// Steps run in order: the text Accept header, then the tokens, then the caller's
        /// parameters, then the JSON format for Post, Put and Patch. A token is added only when
        /// UtilizaTokens is true, AccessToken is non-blank and incluirTokens is true.
        /// </summary>
        protected RestRequest PrepararRequest(string resource, List<Parameter>? param, Method metodo, bool ignorarNulos = false,
            bool incluirJsonMimeTypeHeader = true, bool incluirTokens = true, bool aceptarTexto = false)
        {
            var request = new RestRequest(resource, metodo);

            if (aceptarTexto)
            {
                request.RequestFormat = DataFormat.None;
                request.AddOrUpdateHeader("Accept", "text/plain");
            }

            if (UtilizaTokens && !string.IsNullOrWhiteSpace(AccessToken) && incluirTokens)
                ActualizarTokensEnRequest(request);

            param?.ForEach(x => request.AddParameter(x));

            if (metodo == Method.Post || metodo == Method.Put || metodo == Method.Patch)
            {
                if (incluirJsonMimeTypeHeader)
                    request.RequestFormat = DataFormat.Json;
            }

            return request;
        }
        /// <summary>
        /// Mirror of EstablecerToken: packs the current token properties and UserId into a new
        /// Token.
        /// </summary>
        protected Token TokenResultante()
        {
            return new Token()
            {
                AccessToken = AccessToken,
                RefreshToken = RefreshToken,
                Expires = AccessTokenExpires,
                RefreshTokenExpires = RefreshTokenExpires,
                Login = UserId
            };
        }

        /// <summary>
        /// Bearer and ApiKey use FormatoAutorizacion, so a token "abc" under Bearer becomes
        /// "Authorization: Bearer abc". TokenSimple ignores that format, and QueryString sends the
        /// token as an access_token query parameter. Any other location, including
        /// HeaderAuthorizationDigest, throws, so a request that should carry tokens in those modes
        /// fails here.
        /// </summary>
        protected void ActualizarTokensEnRequest(RestRequest request)
        {
            switch (this.UbicacionAutorizacion)
            {
                case UbicacionAutorizacion.HeaderAuthorizationBearer:
                case UbicacionAutorizacion.HeaderAuthorizationApiKey:
                    request.AddOrUpdateHeader("Authorization", string.Format(FormatoAutorizacion!, AccessToken));
                    break;

                case UbicacionAutorizacion.HeaderAuthorizationTokenSimple:
                    request.AddOrUpdateHeader("Authorization", "Token token=" + AccessToken);
                    break;

                case UbicacionAutorizacion.QueryString:
                    request.AddOrUpdateParameter(new QueryParameter(NombreParametroAccessToken, AccessToken, true));
                    break;

                default:
                    throw new Exception("Ubicacion de Autorizacion no especificada");
            }
        }
        /// <summary>
        /// Blocking variant: it holds the calling thread for backOffMs; use
        /// EsperarParaReintentarAsync from async code.
        /// </summary>
        protected void EsperarParaReintentar(int backOffMs, int intentos)
        {
            LogHandler.LogWarning($"Cliente WebApi {NombreServicio}: Reintentar conexión en {backOffMs}ms. Intentos: {intentos}");
            Thread.Sleep(backOffMs);
        }
        protected async Task EsperarParaReintentarAsync(int backOffMs, int intentos)
        {
            LogHandler.LogWarning($"Cliente WebApi {NombreServicio}: Reintentar conexión en {backOffMs}ms. Intentos: {intentos}");
            await Task.Delay(backOffMs);
        }

        /// <summary>
        /// A null body adds no JSON body. The logged payload is serialized separately with indented
        /// options, and a logging serialization failure is only logged, so it never stops the
        /// request from being built.
        /// </summary>
        protected void AdjuntarBody<TBody>(RestRequest request, TBody body) where TBody: class
        {
            if (body is not null)
            {
                request.AddJsonBody(body);
            }

            if (DumpearContenido)
            {
                if (body is null)
                    LogHandler.LogInfo("Payload a enviar: nulo");
                else
                {
                    try
                    {
                        LogHandler.LogInfo("Payload a enviar:\n" + JsonSerializer.Serialize<TBody>(body, this.JsonSerializerOptions())!);
                    }
                    catch (Exception ex)
                    {
                        LogHandler.LogError("Error serializando payload", ex);
                    }
                }
            }
        }
    }
}
