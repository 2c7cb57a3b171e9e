/*
 * Gmail email provider that passes each operation to a GmailWebApiClient, which derived classes
 * supply through the protected field or the overridable WebApiClient property. CredencialesOk asks
 * the client to confirm its credentials and, on success, takes the sender address from the
 * client's UserId. Sending and inserting both write the MimeMessage to raw RFC 822 bytes and pass
 * them to the client. Either one reports success only when a response came back with no Gmail
 * error in it.
 */
using PribeBex.Base.Email.Objetos.GMail;
using PribeBex.Base.Email.Proveedores.WebApiClients;
using MimeKit;

namespace PribeBex.Base.Email.Proveedores
{
    public abstract class Gmail : ProveedorEmailBase
    {

        private string _direccionRemitente;
        protected GmailWebApiClient _webApiClient;
        /// <summary>
        /// Virtual so that derived classes can provide the client. The base property returns the
        /// field, which is null until something assigns it.
        /// </summary>
        protected virtual GmailWebApiClient WebApiClient { get => _webApiClient; }

        /// <summary>
        /// Stored on the client, not on the provider.
        /// </summary>
        public override bool PermitirConsent { get => WebApiClient.PermitirConsent; set => WebApiClient.PermitirConsent = value; }
        public sealed override string NombreServicio => "Gmail";
        public sealed override string DireccionRemitente => _direccionRemitente;
        public sealed override bool PuedeInsertarMensaje { get; set; }

        public override async Task<bool> CredencialesOk(bool forzarConsent)
        {
            if (await WebApiClient.CredencialesCargadasOk(forzarConsent))
            {
                // After the client's configuration this is the alias "me". CambiarCodigoPorToken
                // replaces it with the profile address only when the client was built with insert
                // rights.
                _direccionRemitente = WebApiClient.UserId;
                return true;
            }
            return false;
        }

        public override bool Habilitado()
        {
            // Enabled only when the client has a non-blank client id.
            return !string.IsNullOrWhiteSpace(WebApiClient.ClientId);
        }

        public async override Task<bool> EnviarMensajeAsync(MimeMessage Mensaje)
        {
            byte[] body;
            using (MemoryStream stream = new MemoryStream())
            {
                // Writes the full MIME message into memory so it can be uploaded as the raw
                // request body.
                Mensaje.WriteTo(stream);
                stream.Position = 0;
                body = stream.ToArray();
            }

            UserMessage item = await WebApiClient.SendMensaje(body);

            // A null response or one carrying Gmail's error counts as not sent.
            return item is not null && !item.ObjetoErrorTieneError();
        }

        /// <summary>
        /// The method itself is not async. It returns the task of the local function.
        /// </summary>
        public override Task<bool> InsertarMensaje(MimeMessage Mensaje)
        {
            async Task<bool> AccionInsertarMensaje()
            {
                byte[] body;
                using (MemoryStream stream = new MemoryStream())
                {
                    Mensaje.WriteTo(stream);
                    stream.Position = 0;
                    body = stream.ToArray();
                }

                UserMessage item = await WebApiClient.InsertMensaje(body);

                // As in sending, a response carrying Gmail's error counts as not inserted.
                return item is not null && !item.ObjetoErrorTieneError();
            }
            return AccionInsertarMensaje();
        }
    }
}
