namespace PribeBex.Base.Utils.RawPrint.ConvertidoresCampos
{
    using System;
    using System.Collections.Generic; 
    using System.Linq;
    using PribeBex.Base.Utils.Texto;

    public class ConvertidorCampoTexto : ConvertidorCampoBase
    {
        /// <summary>
        /// With both length and line number, the value is word-wrapped to that width and only the
        /// 1-based requested line is returned. Out-of-range lines return empty.
        /// </summary>
        public override string Convertir(Tag Tag, object ValorCampo)
        {
            // A null value throws here or in GetType below. Missing fields never reach this
            // method.
            if (Tag.Longitud.HasValue)
            {
                if (Tag.NumeroLinea.HasValue)
                {
                    // Sacar la línea en cuestión. Para ello, se efectúa un word wraping del texto Valor Campo
                    List<string> lineas = ValorCampo.ToString().WordWrap(Tag.Longitud.Value, false, false, ' ').ListadoLineas(StringSplitOptions.None);
                    if (lineas.Any())
                    {
                        if (Tag.NumeroLinea.Value <= lineas.Count)
                        {
                            return lineas[Tag.NumeroLinea.Value - 1];
                        }
                    }

                    return string.Empty;
                }
            }

            if (ValorCampo.GetType() == typeof(decimal))
            {
                string cadena = ValorCampo.ToString();
                // Trailing decimal zeros and a bare separator are trimmed: "12.50" gives "12.5",
                // "10.00" gives "10" and "100" stays "100".
                return cadena.IndexOfAny(",.".ToCharArray()) < 0 ? cadena : cadena.TrimEnd('0').TrimEnd(",.".ToCharArray());
            }

            return ValorCampo.ToString();
        }
    }
}
