/*
 * A parsed template tag. Key holds the full tag text, and the space-separated content gives the
 * field name, width, alignment ("d" or "i") and line number in that order. ResultadoFormateado
 * fits converted text to the width, and Siguiente is where scanning resumes.
 */
namespace PribeBex.Base.Utils.RawPrint
{
    using System; 
    using System.Collections.Generic; 
    using PribeBex.Base.Tipos;

    public class Tag
    {
        public Tag(string Key, string Contenido, int Siguiente)
        {
            this.Key = Key;
            this.Siguiente = Siguiente;
            if (!string.IsNullOrWhiteSpace(Contenido))
            {
                // For example, "Nombre 20 d 2" gives Campo Nombre, Longitud 20, right alignment
                // and NumeroLinea 2. A width or line number that is not an integer stays null.
                List<string> lst = new List<string>(Contenido.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                if (lst.Count >= 1)
                {
                    this.Campo = lst[0];
                }

                int longitud;
                if (lst.Count >= 2 && int.TryParse(lst[1], out longitud))
                {
                    this.Longitud = longitud;
                }

                if (lst.Count >= 3)
                {
                    this.EstablecerAlineacion(lst[2]);
                }

                int numeroLinea;
                if (lst.Count >= 4 && int.TryParse(lst[3], out numeroLinea))
                {
                    this.NumeroLinea = numeroLinea;
                }
            }
        }

        public string Key { get; set; }

        public string Campo { get; set; }

        public int? Longitud { get; set; }

        public int? NumeroLinea { get; set; }

        public AlineacionTexto Alineacion { get; set; }

        public int Siguiente { get; set; }

        public bool Valido
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.Campo);
            }
        }

        private void EstablecerAlineacion(string parametro)
        {
            switch (parametro)
            {
                case "d":
                    this.Alineacion = AlineacionTexto.Derecha;
                    break;
                case "i":
                    this.Alineacion = AlineacionTexto.Izquierda;
                    break;
                // Any other alignment letter leaves Alineacion unchanged.
                default:
                    return;
            }
        }

        public string ResultadoFormateado(string resultado)
        {
            string resultadoFinal = string.Empty;
            // Null input gives an empty string, not "?".
            if (resultado == null)
            {
                return resultadoFinal;
            }

            if (this.Longitud.HasValue)
            {
                if (this.Alineacion == AlineacionTexto.Derecha)
                {
                    // Pads on the left, then keeps the last Longitud characters, so overlong text
                    // loses its start. With width 3, "12345" becomes "345".
                    resultadoFinal = resultado.PadLeft(this.Longitud.Value);
                    resultadoFinal = resultadoFinal.Substring(resultadoFinal.Length - this.Longitud.Value);
                }
                else
                {
                    // Pads or cuts on the right. With width 3, "abcdef" becomes "abc" and "ab"
                    // becomes "ab ".
                    resultadoFinal = resultado.PadRight(this.Longitud.Value).Substring(0, this.Longitud.Value);
                }

                return resultadoFinal;
            }

            return resultado;
        }
    }
}
