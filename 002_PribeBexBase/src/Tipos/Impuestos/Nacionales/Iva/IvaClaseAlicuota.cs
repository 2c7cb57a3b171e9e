/*
 * VAT rate classes with explicit stored values 0 to 4. The Description attribute supplies each
 * class's display name.
 */
using System.ComponentModel;

namespace PribeBex.Base.Tipos.Impuestos.Nacionales.Iva;

public enum IvaClaseAlicuota
{
    [Description("Alicuota General")] General = 0,
    [Description("Alicuota Reducida/General")] Reducida = 1,
    [Description("Alicuota General Mas Adicional")] GeneralMasAdicional = 2,
    [Description("Alicuota de Operaciones Electronicas")] OperacionesElectronicas = 3,
    [Description("Alicuota de Operaciones Electronicas No Cargar Monto en Libros IVA")] OperacionesElectronicas2 = 4
}
