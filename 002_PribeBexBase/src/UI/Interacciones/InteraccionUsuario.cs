/*
 * Default user interaction that shows nothing and answers every question with its predeterminado
 * value, so calling code runs without a user; all members are virtual for overriding.
 */
namespace PribeBex.Base.UI.Interacciones
{
    public class InteraccionUsuario
    {
        public virtual string TituloRespuestaOk { get => "OK"; }
        public virtual void MsgInfo(string prompt)
        {
        }

        public virtual void MsgAdvertencia(string prompt)
        {
        }

        public virtual bool PreguntarSi(string prompt, bool predeterminado = true, bool esAdvertencia = false, string titulo = null)
        {
            return predeterminado;
        }
        public virtual bool PreguntarAceptar(string prompt, bool predeterminado = true, bool esAdvertencia = false, string titulo = null)
        {
            return predeterminado;
        }

        /// <summary>
        /// The nullable default is returned unchanged, null included.
        /// </summary>
        public virtual bool? PreguntarSiNoCancelar(string prompt, bool? predeterminado = true, bool esAdvertencia = false, string titulo = null)
        {
            return predeterminado;
        }
    }
}
