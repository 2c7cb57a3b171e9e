/*
 * One rendered output line. A "<brc>" marker flags the line as conditional and is removed from its
 * text; every line starts out printable.
 */
namespace PribeBex.Base.Utils.RawPrint
{
    public class LineaImpresionPlantilla
    {
        private const string BRC = "<brc>";

        public LineaImpresionPlantilla(string linea)
        {
            this.EsCondicional = linea.Contains(BRC);
            this.AplicaImpresion = true;
            if (this.EsCondicional)
            {
                linea = linea.Replace(BRC, string.Empty);
            }

            this.Linea = linea;
        }

        public bool EsCondicional { get; set; }

        public bool AplicaImpresion { get; set; }

        public string Linea { get; set; }
    }
}
