/*
 * Numbered document types whose values key separate correlative sequences. Each carries a
 * Description attribute with display text. The values are explicit and not contiguous: 9 and 11
 * are skipped, so code must not assume every integer in the range maps to a member.
 */
using System.ComponentModel;

namespace PribeBex.Base.Tipos.Documentos;

public enum TiposDocumentosCorrelativo
{
    [Description("Factura")]
    Factura = 0,
    [Description("Nota de Entrega")]
    NotaDeEntrega = 1,
    [Description("Presupuesto")]
    Presupuesto = 2,
    [Description("Devolucion")]
    Devolucion = 3,
    [Description("Pedido")]
    Pedido = 4,
    [Description("Nota de Debito Venta")]
    NotaDebitoVenta = 5,
    [Description("Nota de Credito Venta")]
    NotaCreditoVenta = 6,
    [Description("Nota de Debito CX")]
    NotaDebitoCX = 7,
    [Description("Nota de Credito CX")]
    NotaCreditoCX = 8,
    /// <summary>
    /// Jumps from 8 to 10, and then to 12 for Cheque.
    /// </summary>
    [Description("Comprobante de Egreso")]
    ComprobanteEgreso = 10,
    [Description("Cheque")]
    Cheque = 12
}
