/*
 * Packages an exception for display with a title built from an operation verb, an optional comment
 * and whether retry is offered; ReintentarSolicitado is left for the caller to set once the user
 * chooses.
 */
using PribeBex.Base.Res;
using System;

namespace PribeBex.Base.UI.Controles.Models
{
    public class MensajeExcepcionesInfo
    {
        private readonly string _Titulo = string.Empty;
        public string Comentario { get; } = string.Empty;

        public MensajeExcepcionesInfo(Exception Excepcion, string TituloVerboOperacion, bool PuedeReintentar, string Comentario = null)
        {
            this.Excepcion = Excepcion;
            _Titulo = TituloVerboOperacion;
            this.PuedeReintentar = PuedeReintentar;
            // Overwrites the empty default, so Comentario is null when none is passed.
            this.Comentario = Comentario;
        }
        public bool PuedeReintentar { get; }
        public bool ReintentarSolicitado { get; set; }

        public string Titulo
        {
            get
            {
                // A blank verb gives the generic title; otherwise the verb is inserted into the
                // second title format.
                if (string.IsNullOrWhiteSpace(_Titulo))
                    return Texto.MensajeExcepcionTitulo1;
                return string.Format(Texto.MensajeExcepcionTitulo2, _Titulo);
            }
        }
        public Exception Excepcion { get; }
        public Uri ImagenURI { get; set; }
    }
}
