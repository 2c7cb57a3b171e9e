/*
 * Maps a correlative document type to its title text from the Texto resources, in full or reduced
 * form. Both methods test the control flag first and then switch on the type, with the devolution
 * title as the fallback for any type not listed.
 */
using PribeBex.Base.Res;

namespace PribeBex.Base.Tipos.Documentos;

public class Correlativo
{
	/// <summary>
	/// When EsControl is true the type is ignored, so (Factura, true) returns CorTituloNControl
	/// rather than the invoice title.
	/// </summary>
	public static string TituloCorrelativo(TiposDocumentosCorrelativo Tipo, bool EsControl)
	{
		if (EsControl)
			return Texto.CorTituloNControl;

		switch (Tipo)
		{
			case TiposDocumentosCorrelativo.Factura:
				return Texto.CorTituloFactura;

			case TiposDocumentosCorrelativo.NotaDeEntrega:
				return Texto.CorTituloNe;

			case TiposDocumentosCorrelativo.Presupuesto:
				return Texto.CorTituloPres;

			case TiposDocumentosCorrelativo.Pedido:
				return Texto.CotTituloPedido;

			case TiposDocumentosCorrelativo.NotaCreditoVenta:
				return Texto.CorTituloNCre;

			case TiposDocumentosCorrelativo.NotaDebitoVenta:
				return Texto.CorTituloNDeb;

			case TiposDocumentosCorrelativo.NotaDebitoCX:
				return Texto.CorTituloNDebC;

			case TiposDocumentosCorrelativo.NotaCreditoCX:
				return Texto.CorTituloNCreC;

			// Any enum value without a case, including an undefined cast number, gets the
			// devolution title.
			default:
				return Texto.CotTituloDevolucion;
		}
	}

	public static string TituloCorrelativoReducido(TiposDocumentosCorrelativo Tipo, bool EsControl)
	{

		// Same rule as the full title, with the short control text.
		if (EsControl)
			return Texto.CorTituloNControlRed;

		// Each case mirrors TituloCorrelativo with its Red variant, so a new document type must be
		// added to both switches to keep the two titles matched.
		switch (Tipo)
		{
			case TiposDocumentosCorrelativo.Factura:
				return Texto.CorTituloFacturaRed;

			case TiposDocumentosCorrelativo.NotaDeEntrega:
				return Texto.CorTituloNeRed;

			case TiposDocumentosCorrelativo.Presupuesto:
				return Texto.CorTituloPresRed;

			case TiposDocumentosCorrelativo.Pedido:
				return Texto.CotTituloPedidoRed;

			case TiposDocumentosCorrelativo.NotaCreditoVenta:
				return Texto.CorTituloNCreRed;

			case TiposDocumentosCorrelativo.NotaDebitoVenta:
				return Texto.CorTituloNDebRed;

			case TiposDocumentosCorrelativo.NotaDebitoCX:
				return Texto.CorTituloNDebCRed;

			case TiposDocumentosCorrelativo.NotaCreditoCX:
				return Texto.CorTituloNCreCRed;

			default:
				return Texto.CotTituloDevolucionRed;
		}
	}
}
