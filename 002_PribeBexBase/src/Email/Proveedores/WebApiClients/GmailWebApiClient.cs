/*
 * OAuth2 client for the Gmail REST API, built on WebApiClientAsincrono. GetCodeUrl builds the
 * consent URL. GetOauthTokenRequestDesdeCode and CambiarCodigoPorToken swap the returned code for
 * tokens, and RefreshTokenRequest and RefrescarTokens renew them. Token requests go to
 * UrlAutorizacion, message uploads to UrlGmailUpload, and profile and label reads to ApiBaseUrl.
 * The puedeInsertar flag picks the scope set and decides whether the profile is fetched to replace
 * the "me" alias with the real address.
 */
using PribeBex.Base.Email.Objetos.GMail;
using PribeBex.Base.WebApi;
using PribeBex.Base.Utils;
using RestSharp;
using System.Net.Http;

namespace PribeBex.Base.Email.Proveedores.WebApiClients
{
    public class GmailWebApiClient : WebApiClientAsincrono
    {
        /// <summary>
        /// Assigned to ApiBaseUrl in Configurar, so it is the base for the profile, labels and
        /// modify calls.
        /// </summary>
        private const string BASEURL_GOOGLEAPI_GMAIL = "https://www.googleapis.com/gmail/v1";
        private const string BASEURL_GOOGLEAPI_GMAIL_UPLOAD = "https://www.googleapis.com/upload/gmail/v1";

        private const string BASEURL_GOOGLEAPI_AUTH = "https://accounts.google.com";

        /// <summary>
        /// Gmail's system label id for the inbox.
        /// </summary>
        private const string LABEL_INBOX = "INBOX";

        /// <summary>
        /// Gmail's alias for the authenticated user, used in resource paths until a real address is
        /// known.
        /// </summary>
        private const string UsuarioMe = "me";
        /// <summary>
        /// When false, only the send scope is requested and no profile lookup is made.
        /// </summary>
        private readonly bool puedeInsertar;

        /// <summary>
        /// Base of the OAuth2 endpoints (authorization and token) and of Gmail's upload API; the
        /// Gmail API base is ApiBaseUrl. They default to Google's and may point at another server.
        /// </summary>
        public string UrlAutorizacion { get; set; } = BASEURL_GOOGLEAPI_AUTH;
        public string UrlGmailUpload { get; set; } = BASEURL_GOOGLEAPI_GMAIL_UPLOAD;

        public GmailWebApiClient(string credencialesEnc, bool puedeInsertar) : base(credencialesEnc)
        {
            this.puedeInsertar = puedeInsertar;
            Configurar();
        }

        /// <summary>
        /// Run by both constructors, after the base constructor. It sets the service names, JSON
        /// casing, the API base and the starting UserId.
        /// </summary>
        private void Configurar()
        {
            Depurar = true;
            DumpearContenido = true;
            ModoCamelCase = true;

            NombreServicio = "GMAIL";
            TituloServicio = "Gmail®";

            ApiBaseUrl = BASEURL_GOOGLEAPI_GMAIL;
            MotivoAutorizacion = PribeBex.Base.Res.Texto.WebApiMotivoEnviarEmail;

            // Starting with the alias lets resource paths and the sender address work before any
            // profile lookup.
            UserId = UsuarioMe;

            PribeBex.Base.Log.LogHandler.LogInfo($"Cliente API {TituloServicio} iniciado. Puede obtener perfil: {puedeInsertar}", Log.LogHandler.LogType.General);

        }

        /// <summary>
        /// The client id and secret come from decrypted resource values. puedeInsertar keeps its
        /// default of false here, so this client asks only for the send scope.
        /// </summary>
        public GmailWebApiClient() : base(Encriptor.Decrypt(Res.Texto.GMCID), Encriptor.Decrypt(Res.Texto.GMCS))
        {
            Configurar();
        }

        #region Overrides
        /// <summary>
        /// Builds the authorization URL with each scope escaped and joined by '+', which a query
        /// string reads as a space. access_type=offline asks Google for a refresh token. Example:
        /// with puedeInsertar false the scope parameter holds only gmail.send; with it true it
        /// holds send, insert, labels, readonly and modify.
        /// </summary>
        public override string GetCodeUrl(bool forzarPrompt)
        {
            string ScopeSend = Uri.EscapeDataString("https://www.googleapis.com/auth/gmail.send");
            string ScopeInsert = Uri.EscapeDataString("https://www.googleapis.com/auth/gmail.insert");
            string ScopeLabels = Uri.EscapeDataString("https://www.googleapis.com/auth/gmail.labels");
            string ScopeReadonly = Uri.EscapeDataString("https://www.googleapis.com/auth/gmail.readonly");
            string ScopeModify = Uri.EscapeDataString("https://www.googleapis.com/auth/gmail.modify");
            string EncodeURL = Uri.EscapeDataString(RedirectUrl);

            string query;

            if (!puedeInsertar)
            {
                query = $"{UrlAutorizacion}/o/oauth2/auth?response_type=code&client_id={ClientId}&redirect_uri={EncodeURL}&scope={ScopeSend}&state=/profile&access_type=offline&prompt={ValorQueryStringOauthPrompt(forzarPrompt)}";
            }
            else
            {
                query = $"{UrlAutorizacion}/o/oauth2/auth?response_type=code&client_id={ClientId}&redirect_uri={EncodeURL}&scope={ScopeSend}+{ScopeInsert}+{ScopeLabels}+{ScopeReadonly}+{ScopeModify}&state=/profile&access_type=offline&prompt={ValorQueryStringOauthPrompt(forzarPrompt)}";

            }

            return query;
        }

        /// <summary>
        /// Posts the refresh grant to UrlAutorizacion. It keeps the stored refresh token when the
        /// response leaves it out, then returns the result of GuardarTokens. A null response gives
        /// false and changes nothing.
        /// </summary>
        public async override Task<bool> RefrescarTokens()
        {
            RestRequest request = RefreshTokenRequest();
            Token item = await Ejecutar<Token>(request, UrlAutorizacion, false, true, true);

            if (item != null)
            {
                AccessToken = item.access_token;
                if (!string.IsNullOrWhiteSpace(item.refresh_token))
                {
                    RefreshToken = item.refresh_token;
                }
                return await GuardarTokens();

            }
            return false;
        }

        /// <summary>
        /// Runs the request built by GetOauthTokenRequestDesdeCode against UrlAutorizacion. It
        /// returns true whenever a token came back, even when the profile lookup below fails.
        /// </summary>
        public async override Task<bool> CambiarCodigoPorToken(RestRequest Request)
        {
            Token item = await Ejecutar<Token>(Request, UrlAutorizacion, false, true, true);


            if (item != null)
            {
                AccessToken = item.access_token;
                // Google leaves the refresh token out when the account already granted access, so
                // the stored one is kept in that case, as in RefrescarTokens.
                if (!string.IsNullOrWhiteSpace(item.refresh_token))
                {
                    RefreshToken = item.refresh_token;
                }

                // A null profile leaves UserId as "me".
                if (puedeInsertar)
                {
                    Profile itemProfile = await Perfil(UsuarioMe);
                    if (itemProfile is not null)
                    {
                        UserId = itemProfile.EmailAddress;
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Form-encoded authorization_code grant. OAuth2 requires redirect_uri to match the one
        /// sent in GetCodeUrl, and both read RedirectUrl.
        /// </summary>
        public override RestRequest GetOauthTokenRequestDesdeCode(string code)
        {

            RestRequest request = new RestRequest("/o/oauth2/token", Method.Post);

            request.AddHeader("content-type", "application/x-www-form-urlencoded");

            request.AddParameter("grant_type", "authorization_code");
            request.AddParameter("code", code);
            request.AddParameter("redirect_uri", RedirectUrl);
            request.AddParameter("client_id", ClientId);
            request.AddParameter("client_secret", ClientSecret);

            return request;
        }

        /// <summary>
        /// Form-encoded refresh_token grant that uses the stored RefreshToken, so it needs a
        /// refresh token from an earlier exchange.
        /// </summary>
        public override RestRequest RefreshTokenRequest()
        {
            RestRequest request = new RestRequest("/o/oauth2/token", Method.Post);
            request.AddHeader("content-type", "application/x-www-form-urlencoded");
            request.AddParameter("grant_type", "refresh_token");
            request.AddParameter("refresh_token", RefreshToken);
            request.AddParameter("client_id", ClientId);
            request.AddParameter("client_secret", ClientSecret);

            return request;
        }

        #endregion

        public async Task<Profile> Perfil(string UserId = UsuarioMe)
        {
            string resource = $"/users/{UserId}/profile";
            return await Get<Profile>(resource, true);
        }

        public async Task<Labels> Etiquetas(string UserId = UsuarioMe)
        {
            string resource = $"/users/{UserId}/labels";
            return await Get<Labels>(resource, true);
        }

        /// <summary>
        /// Media upload: the raw message bytes are the request body with a message/rfc822 content
        /// type, and the request goes to UrlGmailUpload, not to the API base.
        /// </summary>
        public async Task<UserMessage> SendMensaje(byte[] body, string userId = UsuarioMe)
        {
            string resource = $"/users/{userId}/messages/send";

            RestRequest request = new RestRequest(resource, Method.Post);
            request.AddHeader("Content-Type", "message/rfc822");
            request.AddHeader("Content-Length", body.Length.ToString());
            request.AddQueryParameter("uploadType", "media", true);
            request.AddParameter("message/rfc822", body, ParameterType.RequestBody, true);

            return await Ejecutar<UserMessage>(request, UrlGmailUpload, true, false, true);
        }

        /// <summary>
        /// Always inserts into the authenticated account ("me"). It first makes a labels request,
        /// then the insert, then a modify call, so one insert can cost three requests.
        /// </summary>
        public async Task<UserMessage> InsertMensaje(byte[] body)
        {
            string resource = "/users/me/messages";

            RestRequest request = new RestRequest(resource, Method.Post);
            request.AddHeader("Content-Type", "message/rfc822");
            request.AddHeader("Content-Length", body.Length.ToString());
            request.AddQueryParameter("uploadType", "media", true);
            request.AddParameter("message/rfc822", body, ParameterType.RequestBody, true);

            Labels itemLabel = await Etiquetas(UsuarioMe);

            // The inbox label is added only when the account reports it; a failed labels call
            // leaves it out. The body is the message, so the label goes in the query string.
            if (itemLabel?.labels is not null && itemLabel.labels.Where(x => x.id == LABEL_INBOX).Any())
            {
                request.AddQueryParameter("labelIds", LABEL_INBOX, true);
            }

            UserMessage item = await Ejecutar<UserMessage>(request, UrlGmailUpload, true, false, true);

            if (item is not null && !item.ObjetoErrorTieneError())
            {
                // After a clean insert the returned id addresses the new message for the modify
                // call. The modify response, not the insert one, is then returned.
                resource = $"/users/me/messages/{item.id}/modify";

                return await Post<UserMessage, EmailModifyCorreoInsertadoEnInbox>(resource, new EmailModifyCorreoInsertadoEnInbox());
            }

            // A null or failed insert response is returned unchanged and no modify call is made.
            return item;
        }
    }
}
