/*
 * Sends synchronous REST calls through RestSharp for a client that may hold OAuth tokens. Each
 * verb helper builds a request with PrepararRequest, attaches a body, file or query, and passes it
 * to Ejecutar. Ejecutar retries up to MaxIntentos times with a growing, jittered delay, switches
 * to refreshing tokens after a 401, and maps status codes to a typed result or null.
 * ObtenerRespuestaHttp runs the same loop but returns only the status code. Token values such as
 * AccessToken are shared between the refresh path and every request that includes a token.
 */
using PribeBex.Base.Log;
using PribeBex.Base.Utils;
using PribeBex.Base.WebApi.Autorizacion;
using PribeBex.Base.WebApi.Autorizacion.OAuth2;
using PribeBex.Base.WebApi.Objetos;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace PribeBex.Base.WebApi
{
    public class WebApiClientSincrono : WebApiClientBase, IClienteOAuthSincrono
    {
        #region Constructores

        public WebApiClientSincrono() : base() { }
        public WebApiClientSincrono(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        /// <summary>
        /// When ParseFromEnc returns null, no client id, secret, header mode or redirect list is
        /// set, and the client keeps its defaults.
        /// </summary>
        public WebApiClientSincrono(string credencialesEnc)
        {
            var oAuthCreds = GoogleOAuthCredentialsParser.ParseFromEnc(credencialesEnc);
            if (oAuthCreds != null)
            {
                ClientId = oAuthCreds.client_id;
                ClientSecret = oAuthCreds.client_secret;
                UbicacionAutorizacion = UbicacionAutorizacion.HeaderAuthorizationBearer;
                RedirectUrlAutorizados = oAuthCreds.redirect_uris;
            }
        }

        public WebApiClientSincrono(string clientId, string clientSecret)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
            UbicacionAutorizacion = UbicacionAutorizacion.HeaderAuthorizationBearer;
        }

        public WebApiClientSincrono(int clientId, string clientSecret, string accessToken)
        {
            // The numeric client id is stored as text, so 42 becomes "42".
            ClientId = clientId.ToString();
            ClientSecret = clientSecret;
            AccessToken = accessToken;
        }

        public WebApiClientSincrono(int clientId, string clientSecret, string accessToken, string refreshToken)
        {
            ClientId = clientId.ToString();
            ClientSecret = clientSecret;
            AccessToken = accessToken;
            RefreshToken = refreshToken;
        }

        #endregion

        #region Métodos de Autenticación y Tokens

        public virtual bool LanzarPromptAutorizacion()
        {
            var objConsent = GetLanzadorConsent();
            if (objConsent != null)
            {
                _ = AutorizacionOAuth2;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Unless forzarConsent is set, the tokens already loaded are tried first without
        /// prompting. TokensCargadosOk(true) runs only when that attempt fails or is skipped and
        /// PermitirConsent allows it. For example, with forzarConsent false, failing stored tokens
        /// and PermitirConsent true, the second call decides the result; with PermitirConsent false
        /// the result is false.
        /// </summary>
        public bool CredencialesCargadasOk(bool forzarConsent)
        {
            if (!forzarConsent)
            {
                if (TokensCargadosOk(false)) return true;
            }

            if (PermitirConsent)
            {
                return TokensCargadosOk(true);
            }

            return false;
        }

        /// <summary>
        /// The code must already be stored in AutorizacionOAuth2, via CodigoObtenidoOk, before the
        /// token request is built, and tokens are saved only when the exchange succeeds.
        /// </summary>
        public bool GuardarTokenDesdeCodigo()
        {
            var oauthTokenRestRequest = GetOauthTokenRequestDesdeCode(AutorizacionOAuth2.Codigo);
            if (CambiarCodigoPorToken(oauthTokenRestRequest))
            {
                return GuardarTokens();
            }
            return false;
        }

        /// <summary>
        /// Overridable hook that reports success without storing anything, so a client that does
        /// not override it treats every save as done.
        /// </summary>
        public virtual bool GuardarTokens()
        {
            return true;
        }

        /// <summary>
        /// Refresca los tokens de Acceso y de Refresco utilizando el patrón consent
        /// </summary>
        public virtual bool RefrescarTokens()
        {
            // Copies the client's current tokens into AutorizacionOAuth2 first. A blank
            // AccessToken makes TokenObtenidoOk fail, and the method then returns false without
            // calling the launcher.
            if (AutorizacionOAuth2.TokenObtenidoOk(AccessToken, RefreshToken, null, AccessTokenExpires, RefreshTokenExpires, UserId))
            {
                var objConsent = GetLanzadorConsent();
                if (objConsent != null)
                {
                    // Invocación sincrónica bloqueante asegurada mediante GetAwaiter().GetResult()
                    bool? resultado = objConsent.RefrescarToken(AutorizacionOAuth2, PermitirConsent).GetAwaiter().GetResult();
                    // A null or false result, or no token afterwards, counts as failure, and the
                    // loop in Ejecutar then stops.
                    if (resultado == true && AutorizacionOAuth2.TieneToken)
                    {
                        // The client takes the refreshed token before GuardarTokens runs, so the
                        // refreshed values are the ones saved.
                        EstablecerToken(AutorizacionOAuth2.Token);
                        return GuardarTokens();
                    }
                }
            }
            return false;
        }

        public virtual bool TokensCargadosOk(bool forzar = true)
        {
            return true;
        }

        public virtual bool CambiarCodigoPorToken(RestRequest restRequest)
        {
            return true;
        }
        #endregion

        #region Métodos Base de Solicitudes Web API

        protected T Get<T>(string resource, bool IncluirToken = true) where T : class, new()
        {
            return Get<T>(resource, null, new List<Parameter>(), IncluirToken);
        }

        protected T Get<T>(string resource, List<Parameter> param, bool IncluirToken = true) where T : class, new()
        {
            return Get<T>(resource, null, param, IncluirToken);
        }

        protected T Get<T>(string resource, string baseUrl, List<Parameter> param, bool incluirToken = true) where T : class, new()
        {
            var method = Method.Get;
            // A null or blank baseUrl falls back to ApiBaseUrl, and each verb helper below applies
            // the same fallback.
            if (string.IsNullOrWhiteSpace(baseUrl)) baseUrl = ApiBaseUrl;

            var restRequest = PrepararRequest(resource, param, method, false, true, incluirToken);
            return Ejecutar<T>(restRequest, baseUrl, false, false, incluirToken);
        }

        protected TRespuesta Get<TRespuesta, TBody>(string resource, TBody body, bool IncluirToken = true) where TRespuesta : class, new() where TBody : class, new()
        {
            var param = new List<Parameter>();
            // GetType reads the runtime type, so body must not be null and properties of a derived
            // type are included. Each property becomes an encoded query parameter named after it,
            // its value taken from ToString, and a null property gives a null value. For example,
            // { Page = 2 } yields Page=2.
            foreach (var p in body.GetType().GetProperties())
            {
                param.Add(new QueryParameter(p.Name, p.GetValue(body)?.ToString(), true));
            }
            return Get<TRespuesta>(resource, null, param, IncluirToken);
        }

        /// <summary>
        /// Hace una solicitud GET y devuelve un array de bytes con el contenido recibido
        /// </summary>
        protected byte[] DescargarGet(string resource, string mimeType, List<Parameter> param)
        {
            // Calls the server once, with no retry, refresh or base-URL argument. Any status other
            // than 200 gives null, so a 204 or 206 counts as failure too.
            var restRequest = PrepararRequest(resource, param, Method.Get, false, true, true);
            // Replaces the Accept header with the requested type, for example "application/pdf".
            restRequest.AddOrUpdateHeader("Accept", mimeType);

            var restClient = InstanciarRestClient();
            var response = restClient.Execute(restRequest);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return response.RawBytes;
            }
            return null;
        }

        /// <summary>
        /// Hace una solicitud POST y devuelve un array de bytes con el contenido recibido
        /// </summary>
        protected byte[] DescargarPost<TBody>(string resource, string mimeType, TBody body) where TBody : class
        {
            // Single call with the same rules as DescargarGet; the body is attached after the
            // Accept header is set.
            var restRequest = PrepararRequest(resource, null, Method.Post, false, true, true);
            restRequest.AddOrUpdateHeader("Accept", mimeType);

            AdjuntarBody(restRequest, body);

            var restClient = InstanciarRestClient();
            var response = restClient.Execute(restRequest);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return response.RawBytes;
            }

            return null;
        }

        protected TRespuesta Post<TRespuesta>(string resource, string BaseUrl, string NombreArchivo, string RutaArchivo, bool VerificarAntesDeCargar, List<Parameter> param) where TRespuesta : class, new()
        {
            if (string.IsNullOrWhiteSpace(BaseUrl)) BaseUrl = ApiBaseUrl;

            var restRequest = PrepararRequest(resource, param, Method.Post, false, false, true);
            // Uploads the file at RutaArchivo as a multipart part named NombreArchivo.
            restRequest.AddFile(NombreArchivo, RutaArchivo);

            return Ejecutar<TRespuesta>(restRequest, BaseUrl, VerificarAntesDeCargar, false, true);
        }

        protected TRespuesta Patch<TRespuesta, TBody>(string resource, TBody body) where TRespuesta : class, new() where TBody : class
        {
            return Patch<TRespuesta, TBody>(resource, null, false, null, body);
        }

        protected TRespuesta Post<TRespuesta, TBody>(string resource, TBody body) where TRespuesta : class, new() where TBody : class
        {
            return Post<TRespuesta, TBody>(resource, null, false, null, body);
        }

        protected TRespuesta Post<TRespuesta, TBody>(string resource, string baseUrl, bool verificarAntesDeCargar, List<Parameter> param, TBody body) where TRespuesta : class, new() where TBody : class
        {
            if (string.IsNullOrWhiteSpace(baseUrl)) baseUrl = ApiBaseUrl;

            var restRequest = PrepararRequest(resource, param, Method.Post, false, true, true);
            AdjuntarBody(restRequest, body);

            return Ejecutar<TRespuesta>(restRequest, baseUrl, verificarAntesDeCargar, false, true);
        }

        protected TRespuesta Patch<TRespuesta, TBody>(string resource, string baseUrl, bool verificarAntesDeCargar, List<Parameter> param, TBody body) where TRespuesta : class, new() where TBody : class
        {
            if (string.IsNullOrWhiteSpace(baseUrl)) baseUrl = ApiBaseUrl;

            var restRequest = PrepararRequest(resource, param, Method.Patch, false, true, true);
            AdjuntarBody(restRequest, body);

            return Ejecutar<TRespuesta>(restRequest, baseUrl, verificarAntesDeCargar, false, true);
        }

        protected TRespuesta Put<TRespuesta, TBody>(string resource, TBody body) where TRespuesta : class, new() where TBody : class
        {
            return Put<TRespuesta, TBody>(resource, null, false, null, body);
        }

        protected TRespuesta Put<TRespuesta, TBody>(string resource, string BaseUrl, bool VerificarAntesDeCargar, List<Parameter> param, TBody body) where TRespuesta : class, new() where TBody : class
        {
            if (string.IsNullOrWhiteSpace(BaseUrl)) BaseUrl = ApiBaseUrl;

            var restRequest = PrepararRequest(resource, param, Method.Put, true, true, true);
            AdjuntarBody(restRequest, body);

            return Ejecutar<TRespuesta>(restRequest, BaseUrl, VerificarAntesDeCargar, false, true);
        }

        protected TRespuesta Delete<TRespuesta>(string resource) where TRespuesta : class, new()
        {
            return Delete<TRespuesta>(resource, null, null);
        }

        protected TRespuesta Delete<TRespuesta>(string resource, string BaseUrl, List<Parameter> param) where TRespuesta : class, new()
        {
            if (string.IsNullOrWhiteSpace(BaseUrl)) BaseUrl = ApiBaseUrl;

            var restRequest = PrepararRequest(resource, param, Method.Delete, false, true, true);
            return Ejecutar<TRespuesta>(restRequest, BaseUrl, false, false, true);
        }

        /// <summary>
        /// Método de ejecución central sincrónico con soporte para reintentos resilientes
        /// </summary>
        protected TRespuesta Ejecutar<TRespuesta>(RestRequest r, string baseUrl, bool verificarAntesDeCargar, bool paraRefrescarToken = false, bool incluirToken = true) where TRespuesta : class, new()
        {
            // Returns the typed result of a usable response, or null on failure. Once a 401 sets
            // refrescarToken it stays set, so every later attempt refreshes before sending.
            // demoraAntesDeInstanciar keeps growing across attempts and is never reset.
            bool refrescarToken = false;
            int demoraAntesDeInstanciar = 0;
            int i = 1;

            bool credencialesVerificadas = false;

            // With MaxIntentos at 0 or less the loop never runs and null is returned.
            for (; i <= MaxIntentos; i++)
            {
                bool instanciarCliente;

                if (refrescarToken)
                {
                    // A refresh on attempt 2, right after a 401 on attempt 1, is tried without
                    // waiting; refreshes on later attempts wait first.
                    if (demoraAntesDeInstanciar > 0 && i > 2)
                    {
                        EsperarParaReintentar(demoraAntesDeInstanciar, i);
                    }

                    // A failed refresh ends the loop with null. On success the new token is
                    // written into the same request object before it is sent again.
                    instanciarCliente = RefrescarTokens();
                    if (instanciarCliente)
                    {
                        ActualizarTokensEnRequest(r);
                    }
                }
                else
                {
                    if (demoraAntesDeInstanciar > 0)
                    {
                        EsperarParaReintentar(demoraAntesDeInstanciar, i);
                    }

                    if (verificarAntesDeCargar && !credencialesVerificadas && UtilizaTokens)
                    {
                        credencialesVerificadas = true;
                        instanciarCliente = true;
                    }
                    else
                    {
                        instanciarCliente = true;
                    }
                }

                if (!instanciarCliente) break;

                // A new RestClient is built on every attempt, while the RestRequest r is reused,
                // so headers set on it carry over between attempts.
                RestClient restClient = InstanciarRestClient(baseUrl);
                // The token goes into every request that asks for it, except the refresh itself.
                if (incluirToken && !paraRefrescarToken && UtilizaTokens && !string.IsNullOrWhiteSpace(AccessToken)) ActualizarTokensEnRequest(r);
                // ServicePointManager.SecurityProtocol is process-wide, so this setting also
                // applies to other connections in the same process.
                if (UsarTls12) ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                try
                {
                    if (Depurar) LogHandler.LogInfo($"Ejecutar {r.Method}: {baseUrl}{r.Resource}", LogHandler.LogType.General);

                    RestResponse<TRespuesta> restResponse = restClient.Execute<TRespuesta>(r);

                    // A null response ends the loop with null, without a retry.
                    if (restResponse == null)
                    {
                        if (DumpearContenido) LogHandler.LogInfo("Consulta API no genero objeto", LogHandler.LogType.General);
                        break;
                    }

                    TRespuesta result = restResponse.Data;

                    // Response types that implement IRespuestaApiConTextoPlano also get the raw
                    // body text and the status, even when deserialization produced data.
                    if (result is IRespuestaApiConTextoPlano objTextoPlano)
                    {
                        objTextoPlano.TextoPlano = restResponse.Content;
                        objTextoPlano.StatusCode = restResponse.StatusCode;
                    }

                    if (DumpearContenido)
                    {
                        LogHandler.LogInfo($"Consulta Api generó objeto: {result != null}", LogHandler.LogType.General);
                        LogHandler.LogInfo($"Respuesta Api {restResponse.StatusCode} generada: \n{restResponse.Content}", LogHandler.LogType.General);
                    }

                    // Status 0 means no HTTP response arrived, for example a timeout or connection
                    // error. It skips every branch, and the attempt is retried after the delay.
                    if ((int)restResponse.StatusCode != 0)
                    {
                        if (restResponse.StatusCode == HttpStatusCode.NoContent)
                        {
                            // A 204 returns whatever was deserialized, which is null when the body
                            // is empty.
                            LogHandler.LogInfo("El siguiente request genero NoContent: " + restResponse.ResponseUri.OriginalString, LogHandler.LogType.General);
                            return result;
                        }
                        else if (restResponse.StatusCode == HttpStatusCode.BadRequest)
                        {
                            // A 400 returns a parsed error body if one came back; otherwise the
                            // loop ends and null is returned, with no retry.
                            if (result != null) return result;
                            break;
                        }
                        else if (restResponse.StatusCode == HttpStatusCode.Created)
                        {
                            // A 201 always returns an object, because an empty body gives a new
                            // TRespuesta.
                            return result ?? new TRespuesta();
                        }
                        else if (restResponse.StatusCode == HttpStatusCode.Unauthorized && paraRefrescarToken)
                        {
                            // A 401 during the refresh request itself cannot be solved by
                            // refreshing again, so the loop stops.
                            break;
                        }
                        else if (restResponse.StatusCode == HttpStatusCode.Unauthorized && !paraRefrescarToken)
                        {
                            // A client that uses no tokens (Digest) has nothing to refresh.
                            if (!refrescarToken && UtilizaTokens) refrescarToken = true;
                            else break;
                        }
                        else if (restResponse.StatusCode != HttpStatusCode.TooManyRequests && restResponse.StatusCode != HttpStatusCode.ServiceUnavailable)
                        {
                            // Every status other than 0, 204, 400, 201, 401, 429 and 503 lands
                            // here, 200 included, while 429 and 503 fall through to the delay and
                            // are retried. When nothing was deserialized and
                            // PermitirCreacionRespuestaTextoPlano is set, a new TRespuesta carries
                            // the raw text, but only if it implements IRespuestaApiConTextoPlano;
                            // otherwise null is returned.
                            if (result == null && PermitirCreacionRespuestaTextoPlano)
                            {
                                result = new TRespuesta();
                                if (result is IRespuestaApiConTextoPlano objRespuestaTexto)
                                {
                                    objRespuestaTexto.TextoPlano = restResponse.Content;
                                    objRespuestaTexto.StatusCode = restResponse.StatusCode;
                                    return result;
                                }
                                break;
                            }
                            // A body that reports an error through IObjetoConError ends the loop
                            // with null and is not returned, so a 500 with an error body is not
                            // retried.
                            if (result is IObjetoConError objError && objError.ObjetoErrorTieneError())
                            {
                                break;
                            }
                            return result;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any exception thrown in the try block is logged, and the attempt is retried
                    // after the delay.
                    LogHandler.LogError("Error en ejecutar", exc);
                }

                // Each attempt adds 100·2^i, plus the ceiling of Rnd()·1000, plus 1 to the running
                // total. For example, with Rnd() = 0.5 the total is 200+500+1 = 701 after attempt
                // 1 and 701+400+500+1 = 1602 after attempt 2.
                demoraAntesDeInstanciar += (100 * (int)Math.Pow(2, i)) + Convert.ToInt32(Math.Ceiling(RandomGenerador.Rnd() * 1000D)) + 1;
            }

            // Reached after the last attempt or after any break, and callers receive null as the
            // failure signal.
            return null;
        }

        #endregion

        #region Utilidades de Solicitud y Headers HTTP Sincrónicos

        /// <summary>
        /// Runs the same retry, delay and refresh loop as Ejecutar but returns only the status
        /// code, without deserializing. Unlike Ejecutar, it writes the token into the request only
        /// after a refresh, and it starts a refresh on a 401 without checking UtilizaTokens.
        /// </summary>
        protected HttpStatusCode? ObtenerRespuestaHttp(RestRequest r, string baseUrl, bool verificarAntesDeCargar, bool paraRefrescarToken = false, bool incluirToken = true)
        {
            bool refrescarToken = false;
            int demoraAntesDeInstanciar = 0;
            int i = 1;
            bool credencialesVerificadas = false;

            for (; i <= MaxIntentos; i++)
            {
                bool instanciarCliente;
                if (refrescarToken)
                {
                    if (demoraAntesDeInstanciar > 0 && i > 2) EsperarParaReintentar(demoraAntesDeInstanciar, i);
                    instanciarCliente = RefrescarTokens();
                    if (instanciarCliente) ActualizarTokensEnRequest(r);
                }
                else
                {
                    if (demoraAntesDeInstanciar > 0) EsperarParaReintentar(demoraAntesDeInstanciar, i);
                    if (verificarAntesDeCargar && !credencialesVerificadas && UtilizaTokens)
                    {
                        credencialesVerificadas = true;
                        instanciarCliente = true;
                    }
                    else
                    {
                        instanciarCliente = true;
                    }
                }

                if (!instanciarCliente) break;

                RestClient restClient = InstanciarRestClient(baseUrl);
                if (UsarTls12) ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                try
                {
                    // A null response ends the loop with null.
                    RestResponse restResponse = restClient.Execute(r);
                    if (restResponse != null)
                    {
                        // Status 0, 429 and 503 fall through to the delay and are retried. Any
                        // other status except 401, such as 404 or 500, is returned as it is.
                        if ((int)restResponse.StatusCode != 0)
                        {
                            if (restResponse.StatusCode == HttpStatusCode.Unauthorized && paraRefrescarToken) break;
                            else if (restResponse.StatusCode == HttpStatusCode.Unauthorized && !paraRefrescarToken)
                            {
                                if (!refrescarToken) refrescarToken = true;
                                else break;
                            }
                            else if (restResponse.StatusCode != HttpStatusCode.TooManyRequests && restResponse.StatusCode != HttpStatusCode.ServiceUnavailable)
                            {
                                return restResponse.StatusCode;
                            }
                        }
                    }
                    else break;
                }
                catch (Exception exc)
                {
                    LogHandler.LogError("Error en ejecutar", exc);
                }

                demoraAntesDeInstanciar += (100 * (int)Math.Pow(2, i)) + Convert.ToInt32(Math.Ceiling(RandomGenerador.Rnd() * 1000D)) + 1;
            }

            return null;
        }

        protected HttpStatusCode? GetStatusCodeTextPlain(string resource, string baseUrl, List<Parameter> param, bool incluirToken = true, int maxTimeOutMs = 0)
        {
            var method = Method.Get;
            if (string.IsNullOrWhiteSpace(baseUrl)) baseUrl = ApiBaseUrl;

            var restRequest = PrepararRequest(resource, param, method, false, true, true, true);
            // A positive maxTimeOutMs becomes the request timeout, so 1500 gives 1.5 seconds; 0 or
            // less leaves Timeout unset.
            if (maxTimeOutMs > 0) restRequest.Timeout = new TimeSpan(0, 0, 0, 0, maxTimeOutMs);

            return ObtenerRespuestaHttp(restRequest, baseUrl, false, false, incluirToken);
        }

        #endregion
    }
}
