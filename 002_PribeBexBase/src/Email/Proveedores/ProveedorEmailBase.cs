using PribeBex.Base.Interfaces;

namespace PribeBex.Base.Email.Proveedores
{
    public abstract class ProveedorEmailBase : PribeBex.Base.Interfaces.IProporcionaExcepcionManejada
    {
        private Exception _UltimoError;
        public abstract string DireccionRemitente { get; }
        public abstract string NombreServicio { get; }
        public abstract bool PermitirConsent { get; set; }
        /// <summary>
        /// Algunos proveeores de email no permiten controlar el manejo desde la interface, se debe de marcar como que no se puede eliminar
        /// </summary>
        public abstract bool PuedeInsertarMensaje { get; set; }

        public abstract bool Habilitado();
        public abstract Task<bool> CredencialesOk(bool forzarConsent);

        public abstract Task<bool> EnviarMensajeAsync(MimeKit.MimeMessage Mensaje);

        public abstract Task<bool> InsertarMensaje(MimeKit.MimeMessage Mensaje);

        public Exception? UltimoError { get => _UltimoError; set {

                _UltimoError = value;
                ContenedorExcepcionManejadaLogger.ReportarExcepcionManejada(value, this.GetType().ToString());
            } }
    }
}
