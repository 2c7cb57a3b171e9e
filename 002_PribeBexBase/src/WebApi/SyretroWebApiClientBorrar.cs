/*
 * Holds the credentials, tokens and settings of an OAuth2 REST client and sends authorised
 * RestSharp requests with retries. Credentials come either from an encrypted JSON document or from
 * constructors taking an id, a secret and tokens. CredencialesCargadasOk first tries stored
 * tokens; if PermitirConsent is set, it then runs the consent prompt and keeps the token it
 * returns, or exchanges the authorisation code for one. The Get, Post, Put and Delete helpers
 * build a request and hand it to Ejecutar. Ejecutar adds the token, refreshes tokens after a 401,
 * and retries with a growing back-off on 429, 503 and on a missing status. The shared REST client
 * is built lazily from the base URL and rebuilt after that URL changes or Limpiar runs.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using PribeBex.Base.Log;
using PribeBex.Base.Res;
using PribeBex.Base.Utils;
using PribeBex.Base.WebApi.Autorizacion;
using PribeBex.Base.WebApi.Autorizacion.OAuth2;
using PribeBex.Base.WebApi.Objetos;
using RestSharp;

namespace PribeBex.Base.WebApi
{
    internal partial class SyretroWebApiClientBorrar : IClienteOAuth, IDisposable
    {
        public const string UrlCleanup = "http://localhost:1976/PribeBexCleanup/";
        public const string UrlAplicacionSyretroNet = "https://www.syretro.example";

        private string _apiBaseUrl;
        /// <summary>
        /// Cached authorisation flow built on first access. Limpiar clears it, so the next access
        /// builds a new one from the current settings.
        /// </summary>
        protected AutorizacionOAuth2 _autorizacionOAuth2;
        /// <summary>
        /// Shared REST client built on first use of Client. It is reset to null by the ApiBaseUrl
        /// setter and by Limpiar.
        /// </summary>
        private RestClient _client;
        private ICodeParser _codeParser;
        private string _tituloCuenta;
        private string _tituloServicio;
        private UbicacionAutorizacion _ubicacionAutorizacion;
        private string _urlAleatorioLocal;
        private bool disposedValue;
        /// <summary>
        /// Within this class it only changes the URLs produced by RutaRecursoStringParaImagen.
        /// </summary>
        public bool ConfiarSiempreEnServidor { get; set; }
        /// <summary>
        /// Gates the consent prompt in CredencialesCargadasOk and is passed on to the consent
        /// launcher when refreshing tokens.
        /// </summary>
        public bool PermitirConsent { get; set; }
        /// <summary>
        /// Read only in Ejecutar, as part of the VerificarAntesDeCargar branch.
        /// </summary>
        public bool UtilizaTokens { get; protected set; } = true;

        /// <summary>
        /// Starts as UrlCleanup until AsegurarRedirectUrl or a derived setter replaces it.
        /// </summary>
        public virtual string RedirectUrl { get; protected set; } =
            UrlCleanup;

        public SyretroWebApiClientBorrar()
        {
        }

        public string MotivoAutorizacion { get; set; }

        /// <summary>
        /// If the document cannot be decrypted or parsed, nothing is set. ClientId and ClientSecret
        /// then stay null, and FormatoAutorizacion stays null because the UbicacionAutorizacion
        /// setter never runs.
        /// </summary>
        public SyretroWebApiClientBorrar(string credencialesEnc)
        {
            var credenciales = GoogleOAuthCredentialsParser.ParseFromEnc(credencialesEnc);
            if (credenciales != null)
            {
                ClientId = credenciales.client_id;
                ClientSecret = credenciales.client_secret;
                UbicacionAutorizacion = UbicacionAutorizacion.HeaderAuthorizationBearer;
                RedirectUrlAutorizados = credenciales.redirect_uris;
            }
        }

        protected void AsegurarRedirectUrl(string candidato)
        {
            if (!string.IsNullOrWhiteSpace(candidato))
            {
                if (RedirectUrlAutorizados?.Any() ?? false)
                {
                    var urlEncontrada = RedirectUrlAutorizados.FirstOrDefault(u =>
                        u.StartsWith(candidato, StringComparison.InvariantCultureIgnoreCase));
                    RedirectUrl = string.IsNullOrWhiteSpace(urlEncontrada)
                        ? RedirectUrlAutorizados.First()
                        : urlEncontrada;
                }
                else
                {
                    RedirectUrl = candidato;
                }
            }
        }

        public SyretroWebApiClientBorrar(string clientId, string clientSecret)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
            UbicacionAutorizacion = UbicacionAutorizacion.HeaderAuthorizationBearer;
        }

        /// <summary>
        /// Unlike the string constructors, this one and the next leave UbicacionAutorizacion at its
        /// zero value, and FormatoAutorizacion stays null because the setter never runs.
        /// </summary>
        public SyretroWebApiClientBorrar(int clientId, string clientSecret, string accessToken)
        {
            ClientId = clientId.ToString();
            ClientSecret = clientSecret;
            AccessToken = accessToken;
        }

        public SyretroWebApiClientBorrar(int clientId, string clientSecret, string accessToken, string refreshToken)
        {
            ClientId = clientId.ToString();
            ClientSecret = clientSecret;
            AccessToken = accessToken;
            RefreshToken = refreshToken;
        }

        protected string UrlAleatorioLocal
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_urlAleatorioLocal))
                {
                    _urlAleatorioLocal = $"http://{IPAddress.Loopback}:{Tcp.GetRandomUnusedPort()}/";
                }

                return _urlAleatorioLocal;
            }
        }

        /// <summary>
        /// The request helpers read the _apiBaseUrl field directly, not this virtual property.
        /// Setting the URL drops the cached client so that the next Client access builds one for
        /// the new URL.
        /// </summary>
        public virtual string ApiBaseUrl
        {
            get => _apiBaseUrl;
            set
            {
                _client = null;
                _apiBaseUrl = value;
            }
        }

        public string AuthorityBaseUrl { get; protected set; }
        public string Scope { get; protected set; }

        /// <summary>
        /// The setter keeps FormatoAutorizacion in step with the location. EstablecerTokenEnRequest
        /// does not read that format; it builds its own header and query text.
        /// </summary>
        public UbicacionAutorizacion UbicacionAutorizacion
        {
            get => _ubicacionAutorizacion;
            set
            {
                _ubicacionAutorizacion = value;
                switch (_ubicacionAutorizacion)
                {
                    case UbicacionAutorizacion.HeaderAuthorizationBearer:
                        FormatoAutorizacion = "Bearer {0}";
                        break;
                    default:
                        FormatoAutorizacion = "{0}";
                        break;
                }
            }
        }

        public string FormatoAutorizacion { get; set; }

        /// <summary>
        /// Built from _apiBaseUrl on first access. If the base URL is null or not absolute, the Uri
        /// constructor throws here.
        /// </summary>
        public RestClient Client
        {
            get => _client ?? (_client = ConstruirRestClient(_apiBaseUrl));
        }

        /// <summary>
        /// Blank values count as unset, so TituloCuenta falls back to TituloServicio, which in turn
        /// falls back to NombreServicio.
        /// </summary>
        public string TituloServicio
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_tituloServicio))
                {
                    return _tituloServicio;
                }

                return NombreServicio;
            }
            protected set => _tituloServicio = value;
        }

        public string TituloCuenta
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_tituloCuenta))
                {
                    return _tituloCuenta;
                }

                return TituloServicio;
            }
            protected set => _tituloCuenta = value;
        }

        public bool UsarTls12 { get; set; }
        public string NombreParametroAccessToken => "access_token";

        /// <summary>
        /// Clears credentials so the next call must reload or re-authorise. The disposed client is
        /// dropped, so the next Client access builds a new one.
        /// </summary>
        public virtual void Limpiar()
        {
            if (_client != null)
            {
                _client.Dispose();
                _client = null;
            }

            // The client id and secret are kept, so consent or a code exchange can run again
            // without new credentials.
            UserId = null;
            AccessToken = null;
            RefreshToken = null;
            _autorizacionOAuth2 = null;
        }

        public string ClientSecret { get; set; }
        public string ClientId { get; set; }
        public string ApplicationId { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string NombreServicio { get; protected set; }
        public string NombreAplicacionSolicitante { get; protected set; }
        public string UserId { get; set; }

        /// <summary>
        /// Created lazily as AuthParseEstandar unless a derived class overrides the property.
        /// </summary>
        public virtual ICodeParser CodeParser => _codeParser ?? (_codeParser = new AuthParseEstandar());

        public virtual AutorizacionOAuth2 AutorizacionOAuth2
        {
            get
            {
                // Captures GetCodeUrl(true), RedirectUrl, CodeParser and TituloServicio at first
                // access, so later changes to these only apply after Limpiar. The base GetCodeUrl
                // throws NotImplementedException, so this getter needs an override of GetCodeUrl
                // to work.
                var autorizacionOAuth2 = _autorizacionOAuth2 ?? (_autorizacionOAuth2 =
                    new AutorizacionOAuth2(GetCodeUrl(true), RedirectUrl, CodeParser, TituloServicio,
                        Texto.PribeBex));
                return autorizacionOAuth2;
            }
        }

        /// <summary>
        /// A null return from an override makes LanzarPromptAutorizacion and RefrescarTokens return
        /// false.
        /// </summary>
        public virtual ILanzadorConsent GetLanzadorConsent()
        {
            return new LanzadorConsent();
        }

        public virtual string GetCodeUrl(bool forzarPrompt)
        {
            throw new NotImplementedException();
        }

        public virtual RestRequest GetOauthTokenRequestDesdeCode(string Code)
        {
            throw new NotImplementedException();
        }

        public virtual RestRequest RefreshTokenRequest()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs the consent flow for the cached authorisation and reports whether it completed. It
        /// stores nothing; CredencialesCargadasOk reads the token or code afterwards.
        /// </summary>
        public virtual async Task<bool> LanzarPromptAutorizacion()
        {
            var consent = GetLanzadorConsent();
            if (consent != null)
            {
                var autorizacionOAuth2 = AutorizacionOAuth2;
                return await consent.Iniciar(autorizacionOAuth2);
            }

            return false;
        }

        /// <summary>
        /// A refresh is attempted only when TokenObtenidoOk accepts the current token values. After
        /// a successful refresh that yields a token, the token is copied into this client and
        /// persisted through GuardarTokens. Every other path returns false, which makes Ejecutar
        /// stop retrying.
        /// </summary>
        public virtual async Task<bool> RefrescarTokens()
        {
            if (AutorizacionOAuth2.TokenObtenidoOk(AccessToken, RefreshToken, null, AccessTokenExpires,
                    RefreshTokenExpires, UserId))
            {
                var consent = GetLanzadorConsent();
                if (consent != null)
                {
                    var refrescado = await consent.RefrescarToken(AutorizacionOAuth2, PermitirConsent);
                    if (refrescado is true && AutorizacionOAuth2.TieneToken)
                    {
                        EstablecerToken(AutorizacionOAuth2.Token);
                        return await GuardarTokens();
                    }

                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Stored tokens are tried first unless forzarConsent is set. Example: with forzarConsent
        /// false and TokensCargadosOk(false) true, it returns true without any prompt. Without
        /// PermitirConsent it then returns false. Otherwise it runs the prompt and keeps either the
        /// token from the consent flow or the token obtained by exchanging the code. If the prompt
        /// or the exchange fails, it falls back to TokensCargadosOk with forzar true.
        /// </summary>
        public async Task<bool> CredencialesCargadasOk(bool forzarConsent)
        {
            if (!forzarConsent)
            {
                if (await TokensCargadosOk(false))
                {
                    return true;
                }
            }

            if (PermitirConsent)
            {
                var lanzoOk = await LanzarPromptAutorizacion();
                if (lanzoOk)
                {
                    if (AutorizacionOAuth2.TieneToken)
                    {
                        EstablecerToken(AutorizacionOAuth2.Token);
                        return await GuardarTokens();
                    }

                    var request = GetOauthTokenRequestDesdeCode(AutorizacionOAuth2.Codigo);
                    var resultado1 = await CambiarCodigoPorToken(request);
                    if (resultado1)
                    {
                        return await GuardarTokens();
                    }
                }

                return await TokensCargadosOk();
            }

            return false;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so tokens are saved only after a successful exchange.
        /// </summary>
        public async Task<bool> GuardarTokenDesdeCodigo()
        {
            var request = GetOauthTokenRequestDesdeCode(AutorizacionOAuth2.Codigo);
            return (await CambiarCodigoPorToken(request) && await GuardarTokens());
        }

        /// <summary>
        /// The base versions of this method and the next two report success without doing anything.
        /// With them, CredencialesCargadasOk returns true on its first check.
        /// </summary>
        public virtual async Task<bool> GuardarTokens()
        {
            return await Task.FromResult(true);
        }

        public virtual async Task<bool> TokensCargadosOk(bool forzar = true)
        {
            return await Task.FromResult(true);
        }

        public virtual async Task<bool> CambiarCodigoPorToken(RestRequest restRequest)
        {
            return await Task.FromResult(true);
        }

        public List<string> RedirectUrlAutorizados { get; set; }
        public DateTimeOffset? AccessTokenExpires { get; set; }
        public DateTimeOffset? RefreshTokenExpires { get; set; }

        protected async Task<T> Get<T>(string resource, bool IncluirToken = true) where T : class, new()
        {
            return await Get<T>(resource, null, new List<Parameter>(), IncluirToken);
        }

        protected async Task<T> Get<T>(string resource, List<Parameter> param, bool IncluirToken = true)
            where T : class, new()
        {
            return await Get<T>(resource, null, param, IncluirToken);
        }

        /// <summary>
        /// Each public property of the body becomes a query parameter named after the property and
        /// valued by its ToString, so {Pagina=2} adds Pagina=2. A null body throws
        /// NullReferenceException.
        /// </summary>
        protected async Task<TRespuesta> Get<TRespuesta, TBody>(string resource, TBody body, bool IncluirToken = true)
            where TRespuesta : class, new() where TBody : class, new()
        {
            var parametros = new List<Parameter>();
            foreach (var prop in body.GetType().GetProperties())
            {
                parametros.Add(new QueryParameter(prop.Name, prop.GetValue(body)?.ToString()));
            }

            return await Get<TRespuesta>(resource, null, parametros, IncluirToken);
        }

        /// <summary>
        /// A blank baseUrl means the client's own base URL. GET requests never ask for
        /// VerificarAntesDeCargar.
        /// </summary>
        protected async Task<T> Get<T>(string resource, string baseUrl, List<Parameter> param, bool incluirToken = true)
            where T : class, new()
        {
            var metodo = Method.Get;
            if (string.IsNullOrWhiteSpace(baseUrl))
            {
                baseUrl = _apiBaseUrl;
            }

            var r = PrepararRequest(resource, param, metodo);
            return await Ejecutar<T>(r, baseUrl, false, IncluirToken: incluirToken);
        }

        /// <summary>
        /// Unlike the other helpers, this one bypasses Ejecutar: it adds no token, does not retry,
        /// and always uses the shared client. It returns the raw bytes on 200 and null on any other
        /// status.
        /// </summary>
        protected async Task<byte[]> DescargarGet(string resource, string mimeType, List<Parameter> param)
        {
            var request = PrepararRequest(resource, param, Method.Get);
            request.AddHeader("Accept", mimeType);

            var response = await GetRestClient().ExecuteAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return response.RawBytes;
            }

            return null;
        }

        /// <summary>
        /// Same as DescargarGet but sends the body as JSON in a POST request: no token, no retry,
        /// and null for any status other than 200.
        /// </summary>
        protected async Task<byte[]> DescargarPost<TBody>(string resource, string mimeType, TBody body)
            where TBody : class
        {
            var request = PrepararRequest(resource, null, Method.Post);
            request.AddHeader("Accept", mimeType);
            request.AddJsonBody(body);

            var response = await GetRestClient().ExecuteAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return response.RawBytes;
            }

            return null;
        }

        /// <summary>
        /// Uploads one file as multipart form data through Ejecutar, so the token and retry rules
        /// apply.
        /// </summary>
        protected async Task<TRespuesta> Post<TRespuesta>(string resource, string BaseUrl, string NombreArchivo,
            string RutaArchivo, bool VerificarAntesDeCargar, List<Parameter> param) where TRespuesta : class, new()
        {
            if (string.IsNullOrWhiteSpace(BaseUrl))
            {
                BaseUrl = _apiBaseUrl;
            }

            var r = PrepararRequest(resource, param, Method.Post, false, false);
            r.AddFile(NombreArchivo, RutaArchivo);
            return await Ejecutar<TRespuesta>(r, BaseUrl, VerificarAntesDeCargar);
        }

        protected async Task<TRespuesta> Post<TRespuesta, TBody>(string resource, TBody body)
            where TRespuesta : class, new() where TBody : class
        {
            return await Post<TRespuesta, TBody>(resource, null, false, null, body);
        }

        protected async Task<TRespuesta> Post<TRespuesta, TBody>(string resource, string BaseUrl, bool
            VerificarAntesDeCargar, List<Parameter> param, TBody body) where TRespuesta : class, new() where TBody : class
        {
            if (string.IsNullOrWhiteSpace(BaseUrl))
            {
                BaseUrl = _apiBaseUrl;
            }

            var r = PrepararRequest(resource, param, Method.Post);
            r.AddJsonBody(body);
            return await Ejecutar<TRespuesta>(r, BaseUrl, VerificarAntesDeCargar);
        }

        protected async Task<TRespuesta> Put<TRespuesta, TBody>(string resource, TBody body)
            where TRespuesta : class, new() where TBody : class
        {
            return await Put<TRespuesta, TBody>(resource, null, false, null, body);
        }

        protected async Task<TRespuesta> Put<TRespuesta, TBody>(string resource, string BaseUrl, bool
            VerificarAntesDeCargar, List<Parameter> param, TBody body) where TRespuesta : class, new() where TBody : class
        {
            if (string.IsNullOrWhiteSpace(BaseUrl))
            {
                BaseUrl = _apiBaseUrl;
            }

            var r = PrepararRequest(resource, param, Method.Put, true);
            r.AddJsonBody(body);
            return await Ejecutar<TRespuesta>(r, BaseUrl, VerificarAntesDeCargar);
        }

        protected async Task<TRespuesta> Delete<TRespuesta>(string resource) where TRespuesta : class, new()
        {
            return await Delete<TRespuesta>(resource, null, null);
        }

        protected async Task<TRespuesta> Delete<TRespuesta>(string resource, string BaseUrl, List<Parameter> param)
            where TRespuesta : class, new()
        {
            if (string.IsNullOrWhiteSpace(BaseUrl))
            {
                BaseUrl = _apiBaseUrl;
            }

            var r = PrepararRequest(resource, param, Method.Delete);
            return await Ejecutar<TRespuesta>(r, BaseUrl, false);
        }

        /// <summary>
        /// The resource is relative to the base URL of whichever client executes the request. A
        /// null parameter list adds nothing.
        /// </summary>
        private static RestRequest PrepararRequest(string resource, List<Parameter> param, Method metodo,
            bool ignorarNulos = false, bool incluirJsonMimeTypeHeader = true)
        {
            var request = new RestRequest(resource, metodo);
            param?.ForEach(x => { request.AddParameter(x); });
            return request;
        }

        /// <summary>
        /// Logs a warning, then blocks the current thread for the whole back-off period instead of
        /// awaiting.
        /// </summary>
        private void EsperarParaReintentar(int Intentos, int BackOffMs)
        {
            LogHandler.LogWarning(
                $"Cliente WebApi {NombreServicio}: Reintentar conexión en {BackOffMs}ms. Intentos: {Intentos}");
            Thread.Sleep(BackOffMs);
        }

        /// <summary>
        /// Sends the request up to 8 times and returns the deserialised body, or null when it gives
        /// up. A 401 sets refrescarToken, and from then on each pass refreshes tokens before
        /// sending. Trace: attempt 1 gets a 401, so refrescarToken becomes true. Attempt 2
        /// refreshes at once without waiting, because waits on the refresh path start at attempt 3.
        /// If attempt 2 gets another 401, the loop stops.
        /// </summary>
        protected async Task<TRespuesta> Ejecutar<TRespuesta>(RestRequest r, string BaseUrl, bool
            VerificarAntesDeCargar, bool ParaRefrescarToken = false, bool IncluirToken = true)
            where TRespuesta : class, new()
        {
            var refrescarToken = false;
            var backOffMs = 0;
            var numeroIntentos = 1;
            var accessTokenVerificado = false;
            while (numeroIntentos <= 8)
            {
                bool credencialesOk;
                if (refrescarToken)
                {
                    if (backOffMs > 0 && numeroIntentos > 2)
                    {
                        EsperarParaReintentar(numeroIntentos, backOffMs);
                    }

                    // A failed refresh ends the loop with a null result.
                    credencialesOk = await RefrescarTokens();
                }
                else if (backOffMs > 0)
                {
                    EsperarParaReintentar(numeroIntentos, backOffMs);

                    credencialesOk = true;
                }
                else if (VerificarAntesDeCargar && !accessTokenVerificado & UtilizaTokens)
                {
                    accessTokenVerificado = true;
                    credencialesOk = true;
                }
                else
                {
                    credencialesOk = true;
                }

                if (!credencialesOk) //Ya refresco y sigue sin permisos
                {
                    break;
                }

                // A URL equal to the base URL reuses the shared client. Any other URL builds a new
                // client on every pass.
                var restClient = GetRestClient(BaseUrl);

                // Requests used to refresh a token carry no access token of their own. Each pass
                // replaces the header or parameter, so a retry after a refresh sends only the new
                // token.
                if (IncluirToken && ParaRefrescarToken == false)
                {
                    EstablecerTokenEnRequest(r);
                }

                // This changes the process-wide ServicePointManager setting, not one tied to this
                // client.
                if (UsarTls12)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }

                var response = await restClient.ExecuteAsync<TRespuesta>(r);
                if (response is null)
                {
                    break;
                }

                // A status of 0, meaning no HTTP status came back, skips all checks and goes
                // straight to the back-off and retry.
                if (response.StatusCode != 0)
                {
                    if (response.StatusCode == HttpStatusCode.NoContent)
                    {
                        LogHandler.LogInfo("El siguiente request genero NoContent: " + response.ResponseUri.OriginalString);
                        // The data returned here is whatever RestSharp deserialised from the empty
                        // response.
                        return response.Data;
                    }
                    // A deserialised 400 body is returned so that the caller can read the error
                    // object inside it. A 400 with no body gives null.
                    if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        if (response.Data is null)
                        {
                            break;
                        }
                        return response.Data;
                    }
                    // A 401 on a request that refreshes a token cannot be fixed by refreshing, so
                    // the loop stops.
                    if (response.StatusCode == HttpStatusCode.Unauthorized && ParaRefrescarToken)
                    {
                        break;
                    }

                    if (response.StatusCode == HttpStatusCode.Unauthorized && !ParaRefrescarToken)
                    {
                        if (refrescarToken)
                        {
                            break;
                        }

                        refrescarToken = true;
                    }
                    else if (response.StatusCode != HttpStatusCode.TooManyRequests &&
                             response.StatusCode != HttpStatusCode.ServiceUnavailable)
                    {
                        if (response.Data is null)
                        {
                            break;
                        }

                        if (response.Data is IObjetoConError mObjeto)
                        {
                            if (mObjeto.ObjetoErrorTieneError())
                            {
                                break;
                            }
                        }

                        return response.Data;
                    }
                }

                // The wait grows on every failed attempt. For example, if Rnd returned 0.5,
                // attempt 1 adds 200+500+1 = 701 ms and attempt 2 adds 400+500+1 = 901 ms, so the
                // next wait is 1602 ms.
                backOffMs += (int)(100 * Math.Pow(2, numeroIntentos)) +
                             Convert.ToInt32(Math.Ceiling(RandomGenerador.Rnd() * 1000)) + 1;
                numeroIntentos += 1;
            }

            // Reached after 8 attempts or a break; it is null, since TRespuesta is a class.
            return default;
        }

        /// <summary>
        /// Called once for every RestClient built, which makes it the hook for supplying a
        /// configured HttpClient.
        /// </summary>
        protected virtual HttpClient InternalHttpClient()
        {
            return new HttpClient();
        }

        /// <summary>
        /// The comparison with the base URL is exact and case-sensitive, so a URL that differs only
        /// by a trailing slash gets a new, uncached client.
        /// </summary>
        protected virtual RestClient GetRestClient(string baseUrl = null)
        {
            if (baseUrl is null)
            {
                return Client;
            }
            else if ((baseUrl ?? _apiBaseUrl) == _apiBaseUrl)
            {
                return Client;
            }

            return ConstruirRestClient(baseUrl);
        }

        /// <summary>
        /// The Uri constructor throws on a null, relative or malformed base URL.
        /// </summary>
        private RestClient ConstruirRestClient(string baseUrl)
        {
            var httpClient = InternalHttpClient();
            var restClientOptions = new RestClientOptions()
            {
                BaseUrl = new Uri(baseUrl)
            };
            return new RestClient(httpClient, restClientOptions);
        }

        /// <summary>
        /// With token abc the request gets the header "Bearer abc", the header "Token token=abc",
        /// or the query parameter access_token=abc. Any other location throws
        /// ArgumentOutOfRangeException before anything is sent.
        /// </summary>
        private void EstablecerTokenEnRequest(RestRequest r)
        {
            switch (UbicacionAutorizacion)
            {
                case UbicacionAutorizacion.HeaderAuthorizationBearer:
                    r.AddOrUpdateParameter(new HeaderParameter("Authorization", "Bearer " + AccessToken));
                    break;
                case UbicacionAutorizacion.HeaderAuthorizationTokenSimple:
                    r.AddOrUpdateParameter(new HeaderParameter("Authorization", "Token token=" + AccessToken));
                    break;
                case UbicacionAutorizacion.QueryString:
                    r.AddOrUpdateParameter(new QueryParameter(NombreParametroAccessToken, AccessToken));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Yields select_account%20consent when forzarPrompt is true and consent otherwise, escaped
        /// so it can be placed in a query string.
        /// </summary>
        protected static string ValorQueryStringOauthPrompt(bool forzarPrompt)
        {
            return Uri.EscapeDataString(forzarPrompt ? "select_account consent" : "consent");
        }

        /// <summary>
        /// Snapshot of the current token fields; it is the inverse of EstablecerToken.
        /// </summary>
        protected Autorizacion.Token TokenResultante()
        {
            return new Autorizacion.Token
            {
                AccessToken = AccessToken,
                RefreshToken = RefreshToken,
                Expires = AccessTokenExpires,
                RefreshTokenExpires = RefreshTokenExpires,
                Login = UserId
            };
        }

        /// <summary>
        /// Joins the public base URL, a slash and the resource without normalising slashes.
        /// </summary>
        public Uri RutaRecurso(string recurso)
        {
            return new Uri(ApiBaseUrl + "/" + recurso);
        }

        public string RutaRecursoString(string recurso)
        {
            return RutaRecurso(recurso).ToString();
        }

        /// <summary>
        /// With ConfiarSiempreEnServidor set, the image URL is forced to plain http on port 80.
        /// Otherwise it is the normal resource URL.
        /// </summary>
        public string RutaRecursoStringParaImagen(string recurso)
        {
            if (ConfiarSiempreEnServidor)
            {
                var uri = new UriBuilder(RutaRecurso(recurso).ToString());
                uri.Scheme = "http";
                uri.Port = 80;
                return uri.Uri.ToString();
            }

            return RutaRecursoString(recurso);
        }

        /// <summary>
        /// Tokens and expiry times are overwritten even when the new values are null. A blank Login
        /// keeps the current UserId, and a null token throws NullReferenceException.
        /// </summary>
        protected void EstablecerToken(Autorizacion.Token token)
        {
            AccessToken = token.AccessToken;
            RefreshToken = token.RefreshToken;
            AccessTokenExpires = token.Expires;
            RefreshTokenExpires = token.RefreshTokenExpires;
            if (!string.IsNullOrWhiteSpace(token.Login))
            {
                UserId = token.Login;
            }
        }

        /// <summary>
        /// disposedValue makes repeated calls no-ops. Only the cached shared client is disposed
        /// here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_client != null)
                    {
                        _client.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
