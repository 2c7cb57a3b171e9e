/*
 * Search key whose code is a date range between two DateTime values, titled by the range's text.
 */
using PribeBex.Base.Tipos;

namespace PribeBex.Base.Fichas.ElementosBusqueda
{
    public class ClaveBaseRangoFechas : PribeBex.Base.Fichas.ListadosRapidos.Claves.ClaveBase<PribeBex.Base.Tipos.RangoFechas>
    {
        public ClaveBaseRangoFechas()
        {
        }

        public ClaveBaseRangoFechas(System.DateTime desde, System.DateTime hasta)
        {
            base.Codigo = new RangoFechas(desde, hasta, false);
        }

        /// <summary>
        /// Null when no range has been set, as with the parameterless constructor.
        /// </summary>
        public override string Titulo => this.Codigo?.ToString();
    }
}
