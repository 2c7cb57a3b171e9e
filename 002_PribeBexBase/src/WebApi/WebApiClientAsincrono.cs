/*
 * Asynchronous REST client on RestSharp that turns GET, POST, PUT and DELETE calls into typed
 * results, and binary downloads into byte arrays. The constructors set up Digest credentials, an
 * injected HttpClient, or OAuth2 client identifiers and tokens. These values are stored in
 * inherited properties that every later call reads. The authorization helpers get or renew tokens
 * through the consent launcher from GetLanzadorConsent, and the virtual GuardarTokens,
 * TokensCargadosOk and CambiarCodigoPorToken simply report success until a subclass overrides
 * them. Every verb helper except the downloads goes through Ejecutar, which retries with growing
 * back-off, refreshes the token at most once after a 401, and maps each status code to a result or
 * null.
 */
using System.Reflection;
using RestSharp;
using System.Net;
using PribeBex.Base.Log;
using PribeBex.Base.Utils;
using PribeBex.Base.WebApi.Autorizacion;
using PribeBex.Base.WebApi.Autorizacion.OAuth2;
using PribeBex.Base.WebApi.Objetos;
using System.Data;
using System.Net.Http.Json;
using System.Text.Json;
using System.Net.Http;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace PribeBex.Base.WebApi
{
    public class WebApiClientAsincrono : WebApiClientBase, IClienteOAuth
    {
        #region Constructores
        /// <summary>
        /// Simple CTOR
        /// </summary>
        public WebApiClientAsincrono()
        {
 
        }


        /// <summary>
        /// CTOR simple para WebServices que requieren autenticación con Authorization Header y Digest
        /// </summary>
        /// <param name="rutaServer"></param>
        /// <param name="nombreUsuario"></param>
        /// <param name="contrasena"></param>
        public WebApiClientAsincrono(Uri rutaServer, string nombreUsuario, string contrasena)
        {
            // Setting UtilizaTokens to false means Ejecutar never adds a token to these requests,
            // and a 401 ends the call instead of triggering a token refresh.
            UtilizaTokens = false;
            // Uri.ToString() gives the full absolute address, which becomes the default base for
            // every verb helper whose baseUrl is null or whitespace.
            ApiBaseUrl = rutaServer.ToString();
            UserId = nombreUsuario;
            UserPassword = contrasena;
            UbicacionAutorizacion = UbicacionAutorizacion.HeaderAuthorizationDigest;
        }

        /// <summary>
        /// CTOR con Client de httpClient
        /// </summary>
        /// <param name="httpClient"></param>
        public WebApiClientAsincrono(HttpClient httpClient)
        {
            // Only the HttpClient is stored here; the credentials, base URL and authorization
            // location keep their default values.
            _httpClient = httpClient;
        }

        /// <summary>
        /// CTOR simple con credenciales OAUTH2 desde el JSON y enviado vía parámetro
        /// </summary>
        /// <param name="credencialesEnc"></param>
        public WebApiClientAsincrono(string credencialesEnc)
        {
            // If parsing returns null, the object is still built, just without client id, secret,
            // redirect URIs or bearer location, so later token requests have no credentials to
            // use.
            var credenciales = GoogleOAuthCredentialsParser.ParseFromEnc(credencialesEnc);
            if (credenciales != null)
            {
                ClientId = credenciales.client_id;
                ClientSecret = credenciales.client_secret;
                UbicacionAutorizacion = UbicacionAutorizacion.HeaderAuthorizationBearer;
                RedirectUrlAutorizados = credenciales.redirect_uris;
            }
        }

        /// <summary>
        /// CTOR básico con ClientId y ClientSecret, ubicación de autenticación en el HEADER
        /// </summary>
        /// <param name="clientId"></param>
        /// <param name="clientSecret"></param>
        public WebApiClientAsincrono(string clientId, string clientSecret)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
            UbicacionAutorizacion = UbicacionAutorizacion.HeaderAuthorizationBearer;
        }

        /// <summary>
        /// CTOR básico con ClientId, ClientSecret y Access Token
        /// </summary>
        /// <param name="clientId"></param>
        /// <param name="clientSecret"></param>
        /// <param name="accessToken"></param>
        public WebApiClientAsincrono(int clientId, string clientSecret, string accessToken)
        {
            // The numeric id is turned into text because ClientId is a string. Unlike the
            // two-string constructor, this one and the next leave UbicacionAutorizacion at its
            // default.
            ClientId = clientId.ToString();
            ClientSecret = clientSecret;
            AccessToken = accessToken;
        }

        /// <summary>
        /// CTOR básico con ClientId, ClientSecret, Access Token y Refresh Token
        /// </summary>
        /// <param name="clientId"></param>
        /// <param name="clientSecret"></param>
        /// <param name="accessToken"></param>
        /// <param name="refreshToken"></param>
        public WebApiClientAsincrono(int clientId, string clientSecret, string accessToken, string refreshToken)
        {
            ClientId = clientId.ToString();
            ClientSecret = clientSecret;
            AccessToken = accessToken;
            RefreshToken = refreshToken;
        }
        #endregion Constructores

        #region Autorización
        /// <summary>
        /// Returns false when no consent launcher is available; otherwise returns the launcher's
        /// result for the current AutorizacionOAuth2 object, which the launcher can fill with a
        /// token or an authorization code.
        /// </summary>
        public virtual async Task<bool> LanzarPromptAutorizacion()
        {
            var lanzador = GetLanzadorConsent();
            if (lanzador != null)
            {
                var autorizacion = AutorizacionOAuth2;
                return await lanzador.Iniciar(autorizacion);
            }
            return false;
        }

        /// <summary>
        /// Controla si las credenciales obtenidas y alojadas en memoria son válidas o no para proceder a la realización de consultas,
        /// en caso que no sea así puede forzar la autenticación del usuario
        /// </summary>
        /// <param name="forzarConsent"></param>
        /// <returns></returns>
        public async Task<bool> CredencialesCargadasOk(bool forzarConsent)
        {
            // Unless consent is forced, tokens already loaded are checked first without forcing,
            // and success returns at once. With the base TokensCargadosOk, which always returns
            // true, this path always succeeds.
            if (!forzarConsent)
            {
                if (await TokensCargadosOk(false)) return true;
            }
            // Without PermitirConsent there is no way to get new credentials, so the method
            // returns false.
            if (PermitirConsent)
            {
                if (Depurar) LogHandler.LogInfo("Solicitar consentimiento al usuario", LogHandler.LogType.General);
                if (await LanzarPromptAutorizacion())
                {
                    // The launcher can return a ready token, which is applied and saved directly;
                    // otherwise only a code is present and it must be exchanged first.
                    if (AutorizacionOAuth2.TieneToken)
                    {
                        if (Depurar) LogHandler.LogInfo("Tokens obtenidos", LogHandler.LogType.General);
                        EstablecerToken(AutorizacionOAuth2.Token);
                        return await GuardarTokens();
                    }
                    else
                    {
                        var restRequest = GetOauthTokenRequestDesdeCode(AutorizacionOAuth2.Codigo);
                        if (await CambiarCodigoPorToken(restRequest))
                        {
                            if (Depurar) LogHandler.LogInfo("Tokens obtenidos desde code", LogHandler.LogType.General);
                            return await GuardarTokens();
                        }
                    }
                }
                // Reached when the prompt failed or the code exchange failed; the final answer
                // comes from a forced check of the loaded tokens.
                return await TokensCargadosOk(true);
            }
            return false;
        }

        public async Task<bool> GuardarTokenDesdeCodigo()
        {
            var restRequest = GetOauthTokenRequestDesdeCode(AutorizacionOAuth2.Codigo);
            // The && short-circuit means tokens are saved only when the code exchange succeeded.
            return await CambiarCodigoPorToken(restRequest) && await GuardarTokens();
        }

        /// <summary>
        /// Base version stores nothing and reports success; CredencialesCargadasOk and
        /// RefrescarTokens return whatever this returns, so an override decides if those calls
        /// succeed.
        /// </summary>
        public virtual async Task<bool> GuardarTokens()
        {
            return await Task.FromResult(true);
        }
        public virtual async Task<bool> RefrescarTokens()
        {
            // A refresh is tried only when the current token values pass TokenObtenidoOk;
            // otherwise the method returns false without contacting the launcher.
            if (AutorizacionOAuth2.TokenObtenidoOk(AccessToken, RefreshToken, null, AccessTokenExpires, RefreshTokenExpires, UserId))
            {
                var lanzador = GetLanzadorConsent();
                if (lanzador != null)
                {
                    var ret = await lanzador.RefrescarToken(AutorizacionOAuth2, PermitirConsent);
                    // The launcher returns a nullable bool, so success needs a non-null true and a
                    // token actually present on AutorizacionOAuth2.
                    if (ret != null && ret.Value && AutorizacionOAuth2.TieneToken)
                    {
                        EstablecerToken(AutorizacionOAuth2.Token);
                        return await GuardarTokens();
                    }
                }
            }
            return false;
        }
        public virtual async Task<bool> TokensCargadosOk(bool forzar = true)
        {
            return await Task.FromResult(true);
        }

        /// <summary>
        /// Base version makes no request and reports success, so CredencialesCargadasOk treats the
        /// code as exchanged even though no token was obtained.
        /// </summary>
        public virtual async Task<bool> CambiarCodigoPorToken(RestRequest restRequest)
        {
            return await Task.FromResult(true);
        }
        #endregion Autorización

        #region Comandos

        #region  Get
        protected async Task<T?> Get<T>(string resource, bool IncluirToken = true) where T : class, new()
        {
            // A collection expression gives an empty parameter list; a null base URL makes the
            // main overload fall back to ApiBaseUrl.
            return await Get<T>(resource, null, [], IncluirToken);
        }
        
        protected async Task<T?> Get<T>(string resource, List<Parameter> param, bool IncluirToken = true) where T : class, new()
        {
            return await Get<T>(resource, null, param, IncluirToken);
        }

        /// <summary>
        /// Null, empty or whitespace baseUrl all fall back to ApiBaseUrl. GET requests never use
        /// the pre-load check, and incluirToken is passed on so Ejecutar can leave the token out.
        /// </summary>
        protected async Task<T?> Get<T>(string resource, string? baseUrl, List<Parameter> param, bool incluirToken = true) where T : class, new()
        {
            Method metodo = Method.Get;
            if (string.IsNullOrWhiteSpace(baseUrl)) baseUrl = ApiBaseUrl;
            RestRequest r = PrepararRequest(resource, param, metodo, incluirTokens: incluirToken);
            return await Ejecutar<T>(r, baseUrl, false, false, incluirToken);

        }

        /// <summary>
        /// Each public property of the body becomes an encoded query parameter named after it. For
        /// example Page = 2 and Name = null give Page=2 and a Name parameter whose value is null.
        /// </summary>
        protected async Task<TRespuesta?> Get<TRespuesta, TBody>(string resource, TBody body, bool IncluirToken = true) where TRespuesta : class, new() where TBody : class, new()
        {
            List<Parameter> listaParam = [];
            foreach (var param in body.GetType().GetProperties())
            {
                listaParam.Add(new QueryParameter(param.Name!, param.GetValue(body)?.ToString(), true));
            }
            return await Get<TRespuesta>(resource, null, listaParam, IncluirToken);
        }
        #endregion Get

        #region Descarga

        /// <summary>
        /// Downloads bypass Ejecutar: there are no retries, no token refresh and no base URL
        /// override. Only a 200 returns the raw bytes; any other status returns null.
        /// </summary>
        protected async Task<byte[]> DescargarGet(string resource, string mimeType, List<Parameter> param)
        {
            Method metodo = Method.Get;
            RestRequest r = PrepararRequest(resource, param, metodo);
            // The Accept header asks the server for the given MIME type, replacing any Accept
            // value the prepared request already had.
            r = r.AddOrUpdateHeader("Accept", mimeType);
            var restClient = InstanciarRestClient();
            var respuesta = await restClient.ExecuteAsync(r);
            if (respuesta.StatusCode == HttpStatusCode.OK)
            {
                return respuesta.RawBytes;
            }
            return null;
        }

        /// <summary>
        /// Same pattern as DescargarGet but with a POST body. No query parameters are passed, and
        /// only a 200 gives bytes back.
        /// </summary>
        protected async Task<byte[]?> DescargarPost<TBody>(string resource, string mimeType, TBody body) where TBody : class
        {
            Method metodo = Method.Post;
            RestRequest r = PrepararRequest(resource, null, metodo);
            r = r.AddOrUpdateHeader("Accept", mimeType);
            AdjuntarBody(r, body);
            var restClient = InstanciarRestClient();
            var respuesta = await restClient.ExecuteAsync(r);
            if (respuesta.StatusCode == HttpStatusCode.OK)
            {
                return respuesta.RawBytes;
            }
            return null;
        }
        #endregion Descarga

        #region Post
        /// <summary>
        /// Uploads one file from disk under the given form field name. VerificarAntesDeCargar is
        /// passed to Ejecutar unchanged.
        /// </summary>
        protected async Task<TRespuesta?> Post<TRespuesta>(string resource, string? BaseUrl, string NombreArchivo, string RutaArchivo, bool VerificarAntesDeCargar, List<Parameter> param) where TRespuesta : class, new()
        {
            if (string.IsNullOrWhiteSpace(BaseUrl)) BaseUrl = ApiBaseUrl;
            Method metodo = Method.Post;
            RestRequest r = PrepararRequest(resource, param, metodo, false, false);
            // RestSharp's AddFile reads the file from the given path when the request is sent, not
            // at this point.
            r = r.AddFile(NombreArchivo, RutaArchivo);
            return await Ejecutar<TRespuesta>(r, BaseUrl, VerificarAntesDeCargar, false);
        }

        protected async Task<TRespuesta?> Post<TRespuesta, TBody>(string resource, TBody body) where TRespuesta : class, new() where TBody : class
        {
            // Null base URL means ApiBaseUrl, with no query parameters and no pre-load check.
            return await Post<TRespuesta, TBody>(resource, null, false, null, body);
        }
        
        protected async Task<TRespuesta?> Post<TRespuesta, TBody>(string resource, string baseUrl, bool verificarAntesDeCargar, List<Parameter>? param, TBody body) where TRespuesta : class, new() where TBody : class
        {
            if (string.IsNullOrWhiteSpace(baseUrl)) baseUrl = ApiBaseUrl;
            Method metodo = Method.Post;
            RestRequest r = PrepararRequest(resource, param, metodo);
            // The body is attached after PrepararRequest, so it goes onto the request that already
            // carries the parameters and method.
            AdjuntarBody(r, body);
            return await Ejecutar<TRespuesta>(r, baseUrl, verificarAntesDeCargar, false);
        }
        #endregion Post

        #region Put
        protected async Task<TRespuesta?> Put<TRespuesta, TBody>(string resource, TBody body) where TRespuesta : class, new() where TBody : class
        {
            // Same defaults as the short POST overload: ApiBaseUrl, no parameters and no pre-load
            // check.
            return await Put<TRespuesta, TBody>(resource, null, false, null, body);
        }

        protected async Task<TRespuesta?> Put<TRespuesta, TBody>(string resource, string BaseUrl, bool VerificarAntesDeCargar, List<Parameter>? param, TBody body) where TRespuesta : class, new() where TBody : class
        {
            if (string.IsNullOrWhiteSpace(BaseUrl)) BaseUrl = ApiBaseUrl;
            Method metodo = Method.Put;
            RestRequest r = PrepararRequest(resource, param, metodo);
            AdjuntarBody(r, body);
            return await Ejecutar<TRespuesta>(r, BaseUrl, VerificarAntesDeCargar, false);
        }
        #endregion Put

        #region Delete
        /// <summary>
        /// Uses ApiBaseUrl and no query parameters; the response body, if any, is deserialized into
        /// TRespuesta like the other verbs.
        /// </summary>
        protected async Task<TRespuesta?> Delete<TRespuesta>(string resource) where TRespuesta : class, new()
        {
            return await Delete<TRespuesta>(resource, null, null);
        }
        protected async Task<TRespuesta?> Delete<TRespuesta>(string resource, string BaseUrl, List<Parameter>? param) where TRespuesta : class, new()
        {
            if (string.IsNullOrWhiteSpace(BaseUrl)) BaseUrl = ApiBaseUrl;
            Method metodo = Method.Delete;
            RestRequest r = PrepararRequest(resource, param, metodo);
            return await Ejecutar<TRespuesta>(r, BaseUrl, false);
        }
        #endregion Delete

        #endregion Comandos

        #region Ejecución Genérica
        /// <summary>
        /// Central send loop. Each attempt builds a fresh RestClient, adds the token, and sends the
        /// request. A null return means the attempts ran out, the refresh failed, or a status ended
        /// the loop; callers cannot tell which.
        /// </summary>
        protected async Task<TRespuesta?> Ejecutar<TRespuesta>(RestRequest r, string baseUrl, bool verificarAntesDeCargar, bool paraRefrescarToken = false, bool incluirToken = true) where TRespuesta : class, new()
        {
            bool refrescarToken = false;
            int backOffMs = 0;
            int numeroIntentos = 1;
            bool accessTokenVerificado = false;
            // The back-off is cumulative and is computed before numeroIntentos increases. After
            // attempt 1, if Rnd() returned 0.5, the value is 0 + 100·2¹ + 500 + 1 = 701 ms; after
            // attempt 2 it becomes 701 + 400 + ceil(Rnd()·1000) + 1.
            for (; numeroIntentos <= MaxIntentos;
                backOffMs = (int)(backOffMs + 100d * Math.Pow(2d, numeroIntentos) + Convert.ToInt32(Math.Ceiling(RandomGenerador.Rnd() * 1000d)) + 1d),
                numeroIntentos++)
            {
                bool ret;
                if (refrescarToken)
                {
                    // In the refresh branch the wait is skipped on attempt 2, so a 401 on the
                    // first attempt is followed by an immediate refresh.
                    if (backOffMs > 0 && numeroIntentos > 2)
                    {
                        await EsperarParaReintentarAsync(backOffMs, numeroIntentos);
                    }
                    // A failed refresh sets ret to false, and the loop ends with null. On success
                    // the new token is written into the same request, which is then sent again.
                    ret = await RefrescarTokens();
                    if (ret) ActualizarTokensEnRequest(r);
                }
                else
                {
                    if (backOffMs > 0)
                    {
                        await EsperarParaReintentarAsync(backOffMs, numeroIntentos);
                    }
                    if (verificarAntesDeCargar && !accessTokenVerificado && UtilizaTokens)
                    {
                        accessTokenVerificado = true;
                        ret = true;
                    }
                    else
                    {
                        ret = true;
                    }
                }

                if (!ret) break;
                // A new RestClient is built for each attempt from the chosen base URL; the
                // RestRequest itself is reused between attempts.
                var restClient = InstanciarRestClient(baseUrl);
                // The token goes into every request that asks for it, except the refresh itself.
                if (incluirToken && !paraRefrescarToken && UtilizaTokens && !string.IsNullOrWhiteSpace(AccessToken)) ActualizarTokensEnRequest(r);
                // ServicePointManager.SecurityProtocol is process-wide, so setting it changes TLS
                // for every connection in the process. It is skipped when running in the browser.
                if (UsarTls12)
                {
                    if (!OperatingSystem.IsBrowser())
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }
                try
                {
                    if (Depurar) LogHandler.LogInfo($"Ejecutar {r.Method}:  {baseUrl}{r.Resource}", LogHandler.LogType.General);
                    
                    var respuesta = await restClient.ExecuteAsync<TRespuesta>(r);
                    if (respuesta == null)
                    {
                        if (DumpearContenido) LogHandler.LogInfo("Consulta API no genero objeto", LogHandler.LogType.General);
                        break;
                    }
                    var result = respuesta.Data;
                    // Response types that implement this interface receive the raw body text and
                    // the status code, even when deserialization left their fields empty.
                    if (result is IRespuestaApiConTextoPlano customRespuesta)
                    {
                        customRespuesta.TextoPlano = respuesta.Content;
                        customRespuesta.StatusCode = respuesta.StatusCode;       
                    }
                    if (DumpearContenido)
                    {
                        LogHandler.LogInfo($"Consulta Api generó objeto: {result != null}", LogHandler.LogType.General);
                        LogHandler.LogInfo($"Respuesta Api {respuesta.StatusCode} generada: \n{respuesta.Content}", LogHandler.LogType.General);
                    }
                    // RestSharp reports status 0 when no HTTP response arrived; none of the
                    // branches below run then, so the loop retries after back-off. Statuses 429
                    // and 503 also fall through to the next attempt.
                    if (respuesta.StatusCode != 0)
                    {
                        if (respuesta.StatusCode == HttpStatusCode.NoContent)
                        {
                            LogHandler.LogInfo("El siguiente request genero NoContent: " + respuesta.ResponseUri.OriginalString, LogHandler.LogType.General);
                            // For a 204 the Data is returned as deserialized, which for an empty
                            // body is normally null.
                            return respuesta.Data;
                        }
                        else if (respuesta.StatusCode == HttpStatusCode.BadRequest)
                        {
                            // A 400 is never retried: a deserialized error body is returned to the
                            // caller, otherwise the call ends with null.
                            if (result != null) return result;
                            break;
                        }
                        else if (respuesta.StatusCode == HttpStatusCode.Created)
                        {
                            // A 201 always gives a non-null object, so callers can treat an empty
                            // creation response as success.
                            return result ?? new TRespuesta();
                        }
                        else if (respuesta.StatusCode == HttpStatusCode.Unauthorized && paraRefrescarToken)
                        {
                            // A 401 on the refresh request itself ends the loop, so a failed
                            // refresh cannot start another refresh.
                            break;
                        }
                        else if (respuesta.StatusCode == HttpStatusCode.Unauthorized && !paraRefrescarToken)
                        {
                            // A 401 after a refresh has already been tried, or on a client that
                            // uses no tokens (Digest), ends the loop, so refreshing happens only
                            // once per call. Using continue still counts the attempt towards
                            // MaxIntentos.
                            if (refrescarToken || !UtilizaTokens) break;
                            refrescarToken = true;
                            continue;
                        }
                        else if (respuesta.StatusCode == HttpStatusCode.TooManyRequests || respuesta.StatusCode == HttpStatusCode.ServiceUnavailable)
                        {
                            
                        }
                        else
                        {
                            // Covers any other status, including 200 with a body that could not be
                            // deserialized. An empty TRespuesta is returned only if it can carry
                            // the raw text; otherwise the call ends with null.
                            if (result == null && PermitirCreacionRespuestaTextoPlano)
                            {
                                result = new TRespuesta();
                                if (result is IRespuestaApiConTextoPlano objConTextoPlano)
                                {
                                    objConTextoPlano.TextoPlano = respuesta.Content;
                                    objConTextoPlano.StatusCode = respuesta.StatusCode;
                                    return result;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else if (result is IObjetoConError objError && objError.ObjetoErrorTieneError())
                            {
                                // A deserialized object that reports its own error ends the call
                                // with null instead of being returned.
                                break;
                            }
                            else return result;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is only logged and the loop moves on, so a thrown error uses
                    // up one attempt and is retried after back-off.
                    LogHandler.LogError("Error en ejecutar", ex);
                }
            }
            // Reached when MaxIntentos attempts are used up or a break leaves the loop.
            return null;
        }
        #endregion Ejecución GEnérica
    }
}
