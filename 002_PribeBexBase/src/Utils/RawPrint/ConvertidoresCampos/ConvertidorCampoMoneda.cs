/*
 * Renders a decimal field with group separators and two decimals (N2), such as 1,234.50. Values
 * that are null or of another type give empty text.
 */
namespace PribeBex.Base.Utils.RawPrint.ConvertidoresCampos
{
    public class ConvertidorCampoMoneda : ConvertidorCampoBase
    {
        public override string Convertir(Tag Tag, object ValorCampo)
        {
            if (ValorCampo != null)
            {
                decimal? monto = ValorCampo as decimal?;
                if (monto.HasValue)
                {
                    return $"{monto:N2}";
                }
            }

            return string.Empty;
        }
    }
}
