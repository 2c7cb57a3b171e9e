/*
 * Renders a DateTime field as a short date in the current culture. A value that is null or not a
 * DateTime gives an empty string.
 */
namespace PribeBex.Base.Utils.RawPrint.ConvertidoresCampos
{
    using System;

    public class ConvertidorCampoFecha : ConvertidorCampoBase
    {
        public override string Convertir(Tag Tag, object ValorCampo)
        {
            if (ValorCampo != null)
            {
                DateTime? fecha = ValorCampo as DateTime?;
                if (fecha.HasValue)
                {
                    return fecha.Value.ToShortDateString();
                }
            }

            return string.Empty;
        }
    }
}
