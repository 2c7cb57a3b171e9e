/*
 * Base for currencies whose subclasses fill in the symbol and names. Denominacion picks singular
 * or plural by amount, TituloParaDocumentos writes an amount in words plus symbol and figure, and
 * GetMoneda maps a code to a subclass.
 */
using PribeBex.Base.Utils;

namespace PribeBex.Base.Tipos.Dinero;

public abstract class MonedaBase
{
	protected string _formatoDocumentoCompleto = "{0} {1} ({2} {3:N2})";
	protected string _formatoSimbolo = "{0} {1:N2}";
	protected string _denominacionPlural;
	protected string _denominacionSingular;
	protected string _simbolo;

	public string Simbolo => _simbolo;

	public string DenominacionSingular => _denominacionSingular;

	public string DenominacionPlural => _denominacionPlural;

	public string? Denominacion(decimal? monto)
	{
		if (monto.HasValue)
			return monto.Value == 1 ? DenominacionSingular : DenominacionPlural;

		return null;
	}

	public string? TituloParaDocumentos(decimal? monto)
	{
		if (monto.HasValue)
		{
			// With MonedaUSD and 1500 this gives the Enletras words, "DOLARES", then "(USD$
			// 1,500.00)", with N2 following the current culture.
			return string.Format(_formatoDocumentoCompleto, Numeros.Enletras(monto.Value), Denominacion(monto), Simbolo, monto.Value);
		}

		return null;
	}

	public static MonedaBase GetMoneda(string simbolo)
	{
		switch (simbolo)
		{
			case "VES":
				return new MonedaVES();

			case "USD":
				return new MonedaUSD();

			case "EUR":
				return new MonedaEUR();

			// Any other code, null included, falls back to MonedaVEF.
			default:
				return new MonedaVEF();
		}

	}
}
