/*
 * Kind of device identifier detected. Invalido is zero, and so the default.
 */
namespace PribeBex.Base.Utils.Imei;

public enum TipoMEID
{
    Invalido,
    MEID_DEC,
    MEID_HEX,
    ESN_DEC,
    ESN_HEX
}
