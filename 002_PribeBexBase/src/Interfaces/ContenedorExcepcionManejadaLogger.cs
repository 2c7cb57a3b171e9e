/*
 * Exception container that logs every exception assigned to UltimoError, labelled with an action
 * description. Its static helper is also called directly by other classes to log a handled
 * exception.
 */
using PribeBex.Base.Log;

namespace PribeBex.Base.Interfaces
{
    public class ContenedorExcepcionManejadaLogger : ContenedorExcepcionManejada
    {

        /// <summary>
        /// Kept when the constructor gets a null or blank description.
        /// </summary>
        public string DescripcionAccion { get; } = "Acción no especificada";


        public ContenedorExcepcionManejadaLogger(string DescripcionAccion) : base()
        {
            if (!string.IsNullOrWhiteSpace(DescripcionAccion))
            {
                this.DescripcionAccion = DescripcionAccion;
            }
        }


        /// <summary>
        /// Stores the exception first, then logs it.
        /// </summary>
        public override Exception UltimoError { get => base.UltimoError; set {

                base.UltimoError = value;
                ReportarExcepcionManejada(value, DescripcionAccion);
            } }

        /// <summary>
        /// A blank description is logged as "(No especificado)". A null exception logs nothing.
        /// </summary>
        public static void ReportarExcepcionManejada(Exception? Value, string? DescripcionAccion = null)
        {
            if (string.IsNullOrWhiteSpace(DescripcionAccion))
            {
                DescripcionAccion = "(No especificado)";
            }

            if (Value is not null)
            {
                LogHandler.LogError($"Error realizando la siguiente acción: {DescripcionAccion}", Value);

            }
        }
    }
}
