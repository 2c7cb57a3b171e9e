/*
 * Builds and sends an HTML email through a provider (ProveedorEmailBase). The constructor that
 * takes a provider runs its credential check, and only if it passes does it keep the provider, the
 * subject and the sender. Callers then add recipients and attachment paths. EnviarEmailAsync needs
 * a provider, a sender and at least one recipient. When all are set, GetMimeMessage builds a
 * MimeMessage from the protected cuerpo and asunto fields and hands it to the provider, and the
 * provider's result is returned. In every other case nothing is sent and the result is false.
 */
using MimeKit;

namespace PribeBex.Base.Email
{
    public class CorreoMime
    {
        protected string cuerpo;
        protected string asunto;
        private List<MimeKit.MailboxAddress> _destinatarios;
        /// <summary>
        /// Holds file paths, not contents; each file is read only when GetMimeMessage builds the
        /// message.
        /// </summary>
        private List<string> _adjuntos = new List<string>();
        private MimeKit.MailboxAddress _remitente;
        private Proveedores.ProveedorEmailBase _proveedorEmail;

        /// <summary>
        /// Adds the path only if the file exists at this moment and reports whether it was added.
        /// Duplicate paths are kept and give duplicate attachments.
        /// </summary>
        public bool AgregarAdjunto(string nombreArchivo)
        {
            if (File.Exists(nombreArchivo))
            {
                _adjuntos.Add(nombreArchivo);
                return true;
            };
            return false;
        }

        /// <summary>
        /// Builds an anchor that opens in a new window, optionally wrapped in another tag. Example:
        /// ruta "doc.pdf", titulo null, tagRodear "p" gives a paragraph holding a link whose text
        /// is "doc.pdf".
        /// </summary>
        protected string GenerarLink(string ruta, string? titulo, string? tagRodear)
        {
            if (titulo is null)
            {
                titulo = ruta;
            }

            string cuerpo = $"<a style=\"text-decoration: none; font-size: 1.4em;\" target=\"_blank\" href=\"{ruta}\">{titulo}</a>";

            // A null or blank tag leaves the anchor unwrapped.
            if (!string.IsNullOrWhiteSpace(tagRodear))
            {
                cuerpo = $"<{tagRodear}>{cuerpo}</{tagRodear}>";
            }

            return cuerpo;
        }

        /// <summary>
        /// Adds one fixed recipient with a fixed display name.
        /// </summary>
        protected void AgregarDestinatarioRicardo()
        {
            AgregarDestinatario("administrador@correo.example", "Administrador");
        }

        /// <summary>
        /// Created on first use, so the list is never null when it is read.
        /// </summary>
        private List<MimeKit.MailboxAddress> Destinatarios
        {
            get
            {
                if (_destinatarios is null)
                {
                    _destinatarios = new List<MimeKit.MailboxAddress>();
                }
                return _destinatarios;
            }
        }

        /// <summary>
        /// Sets no provider, so EnviarEmailAsync returns false unless a derived class supplies one.
        /// </summary>
        public CorreoMime() : base()
        {
        }

        /// <summary>
        /// Crea un email con las configuraciones del remitente
        /// </summary>
        /// <param name="proveedorEmail"></param>
        /// <param name="nombreRemitente"></param>
        /// <param name="asunto"></param>
        public CorreoMime(Proveedores.ProveedorEmailBase proveedorEmail, string nombreRemitente, string? asunto)
        {
            // Blocks on the credential check, run on the thread pool so that a UI thread's
            // context can't deadlock it. If it fails, no provider or sender is set, and
            // EnviarEmailAsync later returns false.
            if (Task.Run(() => proveedorEmail.CredencialesOk(false)).GetAwaiter().GetResult())
            {
                _proveedorEmail = proveedorEmail;
                this.asunto = asunto;
                // The address is read only after the credential check, because Gmail's
                // CredencialesOk is what fills DireccionRemitente.
                EstablecerRemitente(proveedorEmail.DireccionRemitente, nombreRemitente);
            }
        }

        /// <summary>
        /// Crea un email con las configuraciones del remitente
        /// </summary>
        /// <param name="proveedorEmail"></param>
        /// <param name="nombreRemitente"></param>
        public CorreoMime(Proveedores.ProveedorEmailBase proveedorEmail, string nombreRemitente) : this(proveedorEmail, nombreRemitente, null)
        {

        }

        /// <summary>
        /// Returns false without calling the provider when there is no provider, no sender or no
        /// recipient. Otherwise it returns whatever the provider reports.
        /// </summary>
        public async Task<bool> EnviarEmailAsync()
        {
            bool ok = false;
            if (_proveedorEmail != null && DestinatariosOk())
            {
                MimeMessage mimeMessage = GetMimeMessage(cuerpo, asunto);
                ok = await _proveedorEmail.EnviarMensajeAsync(mimeMessage);
            }
            return ok;
        }



        #region MetodoEstático
        /// <summary>
        /// Wraps HTML text in a div that sets the font family and size. It does not depend on any
        /// instance.
        /// </summary>
        public static string Envelope(string texto)
        {
            return $@"<div style=""font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif; font-size: 1.2em;"">{texto}</div>";
        }
        #endregion

        #region Interface

        /// <summary>
        /// The display name, when given, goes with the address.
        /// </summary>
        public void AgregarDestinatario(string direccionEmail, string? nombre = null)
        {
            // MailboxAddress.Parse throws a ParseException for text it cannot read as an address,
            // so a bad address fails here, not when the message is sent.
            if (string.IsNullOrWhiteSpace(nombre))
            {
                Destinatarios.Add(MailboxAddress.Parse(direccionEmail));
            }
            else
            {
                // Only the bare address is kept from the parsed text, so nombre replaces any
                // display name given inside direccionEmail.
                Destinatarios.Add(new MailboxAddress(nombre, MailboxAddress.Parse(direccionEmail).Address));
            }
        }

        public void EstablecerRemitente(string direccionEmail, string? nombre = null)
        {
            if (string.IsNullOrWhiteSpace(nombre))
            {
                _remitente = new MailboxAddress(nombre, direccionEmail);
            }
            else
            {
                _remitente = new MailboxAddress(nombre, direccionEmail);
            }
        }
        #endregion

        /// <summary>
        /// A sender is set only by a passed credential check or by a direct call to
        /// EstablecerRemitente.
        /// </summary>
        public bool DestinatariosOk()
        {
            return _remitente is not null && Destinatarios.Any();
        }

        /// <summary>
        /// Returns null when DestinatariosOk fails. The body is HTML only and goes out as given,
        /// and every stored path becomes an attachment.
        /// </summary>
        protected MimeKit.MimeMessage GetMimeMessage(string cuerpo, string asunto)
        {
            if (DestinatariosOk())
            {
                MimeMessage message = new MimeMessage();
                message.From.Add(_remitente);
                message.To.AddRange(Destinatarios);
                message.Subject = asunto;


                BodyBuilder bodyBuilder = new BodyBuilder()
                {
                    HtmlBody = cuerpo
                };

                foreach (string item in _adjuntos)
                {
                    bodyBuilder.Attachments.Add(item);
                }

                message.Body = bodyBuilder.ToMessageBody();
                return message;
            }
            return null;
        }
    }
}
