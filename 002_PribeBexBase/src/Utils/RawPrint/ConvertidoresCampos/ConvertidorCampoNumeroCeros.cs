/*
 * Renders a field whose text parses as int, zero-padded to the tag's Longitud when one is set.
 * Anything else gives empty text.
 */
namespace PribeBex.Base.Utils.RawPrint.ConvertidoresCampos
{
    using PribeBex.Base.Tipos;

    public class ConvertidorCampoNumeroCeros : ConvertidorCampoBase
    {
        public override string Convertir(Tag Tag, object ValorCampo)
        {
            if (ValorCampo != null)
            {
                int numero;
                if (int.TryParse(ValorCampo.ToString(), out numero))
                {
                    if (Tag.Longitud.HasValue)
                    {
                        // Forcing right alignment makes ResultadoFormateado keep the rightmost
                        // digits. With Longitud 5, 42 becomes 00042.
                        Tag.Alineacion = AlineacionTexto.Derecha;
                        return numero.ToString().PadLeft(Tag.Longitud.Value, '0');
                    }

                    return numero.ToString();
                }
            }

            return string.Empty;
        }
    }
}
