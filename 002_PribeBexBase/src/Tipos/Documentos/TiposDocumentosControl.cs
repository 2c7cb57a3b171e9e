/*
 * Control document types with explicit stored values, zero for none and 11 for sales.
 */
using System.ComponentModel;

namespace PribeBex.Base.Tipos.Documentos;

public enum TiposDocumentosControl
{
    [Description("Ningun Documento (Ninguno)")]
    Ninguno = 0,

    [Description(
        "Control de Ventas (Documentos de Venta con Capacidad para generar Documentos de Cuentas Por Cobrar o Compras y Creditos y/o Debitos)")]
    Venta = 11,
}
