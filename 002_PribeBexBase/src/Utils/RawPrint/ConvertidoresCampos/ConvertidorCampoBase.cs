/*
 * Base for converters that turn a record field into template text.
 */
namespace PribeBex.Base.Utils.RawPrint.ConvertidoresCampos
{
    public abstract class ConvertidorCampoBase
    {
        public abstract string Convertir(Tag Tag, object ValorCampo);
    }
}
