/*
 * Read-only view of an existing numbered document, exposing protected fields and building a number
 * string and short title from them.
 */
namespace PribeBex.Base.Tipos.Documentos;

public class DocumentoCorrelativoExistente
{
	protected DateTime _Fecha;
	protected int _numero;
	protected int? _numeroControl;
	protected string? _pieDocumento;
	protected string? _prefijoNumero;
	protected string? _prefijoNumeroControl;
	protected TiposDocumentosCorrelativo _Tipo;

	public DateTime Fecha => _Fecha;
	public int Numero => _numero;
	public string? PrefijoNumero => _prefijoNumero;
	public int? NumeroControl => _numeroControl;
	public string? PrefijoNumeroControl => _prefijoNumeroControl;
	/// <summary>
	/// A null prefix concatenates as empty, so prefix null with number 25 gives "25".
	/// </summary>
	public string NumeroString => PrefijoNumero + Numero.ToString();
	public TiposDocumentosCorrelativo Tipo => _Tipo;
	public string? PieDocumento => _pieDocumento;

	/// <summary>
	/// Always uses the non-control short title; Factura, prefix "A", number 25 gives the reduced
	/// invoice title, a space, then "A25".
	/// </summary>
	public string TituloReducido => $"{Correlativo.TituloCorrelativoReducido(_Tipo, false)} {_prefijoNumero}{_numero}";

	public override string ToString() => TituloReducido;
}
