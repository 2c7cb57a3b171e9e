/*
 * Models one line of a plain-text document and renders it to a fixed width through TextoSalida. A
 * line is a rule, an amount with an optional label, a label with text, or plain text. The Longitud
 * properties choose which, and an amount wins over a label, which wins over text. The caller
 * passes the total width and the column widths shared across lines. The result may hold several
 * rows joined by Environment.NewLine, wrapped in Tag when one is set.
 */
using PribeBex.Prime.Models;

#nullable enable

namespace PribeBex.Base.Utils.Texto;

/// <summary>
/// TextoPlanoLinea
/// Línea básica utilizada para imprimir en un documento de texto plano
/// </summary>
public class TextoPlanoLinea
{
    public const string SEPARADOR_ETIQUETA = " : ";
    /// <summary>
    /// This is the fewest columns that must remain beside a label for the text to be added.
    /// </summary>
    private const int LONGITUD_MINIMA_TEXTO = 10;
    private string? _etiqueta;
    private string? codigoMonedaMonto;


    public char Relleno { get; set; } = '-';

    /// <summary>
    /// Constructor genérico
    /// </summary>
    public TextoPlanoLinea()
    {
    }

    /// <summary>
    /// Código de moneda del monto
    /// </summary>
    public string? CodigoMonedaMonto
    {
        get => codigoMonedaMonto;
        set
        {
            codigoMonedaMonto = value;
            // MonedaModelMonto is recomputed on every assignment. When it is not null, TextoMonto
            // formats through it instead of the format strings.
            MonedaModelMonto = MonedaModel.GetMonedaModel(codigoMonedaMonto);
        }
    }

    /// <summary>
    /// MonedaModel del monto
    /// </summary>
    public MonedaModel? MonedaModelMonto { get; private set; }

    /// <summary>
    /// Para formatear montos
    /// </summary>
    public bool QuitarDecimales { get; set; }

    /// <summary>
    /// Línea de solo HR
    /// </summary>
    /// <param name="esHr"></param>
    public TextoPlanoLinea(bool esHr)
    {
        EsHr = esHr;
    }

    /// <summary>
    /// Línea de texto
    /// </summary>
    /// <param name="texto"></param>
    /// <param name="esHr"></param>
    /// <param name="tag"></param>
    public TextoPlanoLinea(string? texto, Tipos.AlineacionTexto alineacion, bool esHr,
        string? tag)
    {
        Texto = texto;
        AlineacionTexto = alineacion;
        EsHr = esHr;
        Tag = tag;
    }

    /// <summary>
    /// Línea de texto
    /// </summary>
    /// <param name="texto"></param>
    public TextoPlanoLinea(string? texto) : this(texto, Tipos.AlineacionTexto.Izquierda, false, null)
    {
    }

    /// <summary>
    /// Línea de texto con tag predeterminado
    /// </summary>
    /// <param name="texto"></param>
    /// <param name="tag"></param>
    public TextoPlanoLinea(string? texto, string? tag)
        : this(texto, Tipos.AlineacionTexto.Izquierda, false, tag)
    {
    }

    /// <summary>
    /// Línea de texto con etiqueta y monto
    /// </summary>
    /// <param name="etiqueta"></param>
    /// <param name="monto"></param>
    public TextoPlanoLinea(string etiqueta, decimal monto)
    {
        Etiqueta = etiqueta;
        Monto = monto;
        AlineacionTexto = Tipos.AlineacionTexto.Derecha;
    }

    public bool TieneTexto => LongitudMonto > 0 || LongitudEtiquetaTexto > 0 || LongitudTexto > 0;

    public decimal? Monto { get; set; }

    /// <summary>
    /// Deveuelve la reporesentacion en texto del monto
    /// </summary>
    /// <returns></returns>
    public string? TextoMonto
    {
        get
        {
            if (Monto == null) return null;

            // Without a currency model and with QuitarDecimales set, 12.50 prints as 12.5 and 0
            // prints as an empty string. That empty string makes LongitudMonto 0, so the line
            // renders as if it had no amount. Otherwise N2 gives two decimals with the current
            // culture's separators.
            return MonedaModelMonto != null ? MonedaModelMonto.MontoFormateado(Monto, true) :
                string.Format(QuitarDecimales ? "{0:#.####}" : "{0:N2}", Monto);
        }
    }

    public int LongitudMonto
    {
        get
        {
            if (Monto is null) return 0;

            return TextoMonto!.Length;
        }
    }

    public string? Etiqueta
    {
        get => _etiqueta;
        // Blank labels are stored as null and all others are trimmed.
        set => _etiqueta = string.IsNullOrWhiteSpace(value) ? null : value.Trim();
    }

    /// <summary>
    /// This and LongitudEtiquetaTexto never both count the label. It is an amount label only when
    /// there is an amount, and a text label only when there is none.
    /// </summary>
    public int LongitudEtiquetaMonto
    {
        get
        {
            if (LongitudMonto <= 0) return 0;

            if (string.IsNullOrWhiteSpace(Etiqueta)) return 0;

            return Etiqueta!.Length;
        }
    }

    public int LongitudEtiquetaTexto
    {
        get
        {
            if (LongitudMonto != 0) return 0;

            if (string.IsNullOrWhiteSpace(Etiqueta)) return 0;

            return Etiqueta!.Length;
        }
    }

    public string? Texto { get; set; }

    public string? Tag { get; set; }

    public int LongitudTexto
    {
        get
        {
            // Whitespace-only text counts as no text.
            if (string.IsNullOrWhiteSpace(Texto)) return 0;

            return Texto!.Length;
        }
    }

    public Tipos.AlineacionTexto AlineacionTexto { get; set; }

    public bool EsHr { get; set; }

    public bool EsTotal { get; set; }

    #region Impresion

    /// <summary>
    /// When Tag is null, the text is returned unwrapped. In HTML mode only the content is
    /// HTML-encoded, and the surrounding tag is written as is.
    /// </summary>
    private string EncerrarTag(string origen, bool modoHtml)
    {
        if (modoHtml)
        {
            return Tag != null ? $"<{Tag}>{System.Web.HttpUtility.HtmlEncode(origen)}</{Tag}>" : System.Web.HttpUtility.HtmlEncode(origen);
        }
        else
        {
            return Tag != null ? $"<{Tag}>{origen}</{Tag}>" : origen;
        }
    }

    /// <summary>
    /// Retorna el texto para impresión para esta línea
    /// </summary>
    /// <param name="longitudLinea"></param>
    /// <param name="longitudMonto"></param>
    /// <param name="longitudEtiquetaMonto"></param>
    /// <param name="longitudEtiquetaTexto"></param>
    /// <param name="modoHtml"></param>
    /// <returns></returns>
    public string TextoSalida(int longitudLinea, int longitudMonto, int longitudEtiquetaMonto, int longitudEtiquetaTexto,
        bool modoHtml)
    {
        // A line with nothing to show becomes a rule when EsHr is set, for example 40 dashes with
        // the default Relleno. Otherwise it is an empty string.
        if (!TieneTexto)
            return EsHr ? Extensiones.Repetir(Relleno.ToString(), longitudLinea) : string.Empty;

        if (LongitudMonto > 0)
        {
            // This is the width left for the label. With longitudLinea 40 and longitudMonto 10, it
            // is 40 - 10 - 3 = 27.
            var longitudCornisa = longitudLinea - longitudMonto - SEPARADOR_ETIQUETA.Length;

            // For a total, a row of longitudMonto Relleno characters is right-aligned over the
            // amount column and placed above the line. With the numbers above, that row is 30
            // spaces, 10 dashes and a newline.
            var cornisa = EsTotal
                ? string.Format("{0}{1}", Extensiones.Repetir(Relleno.ToString(), longitudMonto).PadLeft(longitudLinea), Environment.NewLine)
                : null;
            string? etiqueta = null;
            string? separador = null;

            if (LongitudEtiquetaMonto > 0)
            {
                etiqueta = Etiqueta!.WordWrap(longitudCornisa, true, AlineacionTexto == Tipos.AlineacionTexto.Derecha);
                separador = SEPARADOR_ETIQUETA;
            }
            else
            {
                // Without a label the same columns are filled with spaces, so the amount still
                // lands in its column.
                etiqueta = Extensiones.Repetir(" ", longitudCornisa);
                separador = Extensiones.Repetir(" ", SEPARADOR_ETIQUETA.Length);
            }

            if (longitudCornisa >= LONGITUD_MINIMA_TEXTO)
            {
                // Padding the amount to the shared width right-aligns the amounts of all lines in
                // one column.
                return EncerrarTag(string.Format("{3}{0}{1}{2}",
                    etiqueta, separador, TextoMonto!.PadLeft(longitudMonto), cornisa), modoHtml);
            }
            else
            {
                return EncerrarTag(string.Format("{3}{0}{1}{2}",
                    etiqueta, separador, TextoMonto!.PadLeft(longitudMonto), cornisa), modoHtml);
            }
        }
        else if (LongitudEtiquetaTexto > 0)
        {
            // The label is wrapped to the shared label column width so that labels of different
            // lines line up.
            var etiqueta = Etiqueta!.WordWrap(
                longitudEtiquetaTexto, true, AlineacionTexto == Tipos.AlineacionTexto.Derecha);

            if (string.IsNullOrWhiteSpace(Texto))
                return EncerrarTag(etiqueta, modoHtml);
            else
            {
                etiqueta = string.Format("{0}{1}", etiqueta, SEPARADOR_ETIQUETA);
                var longitudCornisa = longitudLinea - longitudEtiquetaTexto - SEPARADOR_ETIQUETA.Length;

                // With fewer than LONGITUD_MINIMA_TEXTO columns left, only the label and separator
                // are returned. For example, with width 40 and a label column of 12, 25 columns
                // remain and the text is wrapped to them.
                if (longitudCornisa >= LONGITUD_MINIMA_TEXTO)
                {
                    // Splitting on the newline characters with RemoveEmptyEntries also drops any
                    // blank pieces the wrap produced.
                    var lineas = new System.Collections.Generic.List<string>(Texto!.WordWrap(longitudCornisa, true)
                        .Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries));

                    if (lineas.Count > 0)
                    {
                        // The first piece follows the label on the same row. Each later piece,
                        // from index 1 on, is padded left to the full width so it right-aligns.
                        etiqueta = string.Format("{0}{1}{2}", etiqueta, lineas[0], Environment.NewLine);
                        for (var i = 2; i <= lineas.Count; i++)
                            etiqueta = string.Format("{0}{1}{2}", etiqueta, lineas[i - 1].PadLeft(longitudLinea), Environment.NewLine);
                    }
                }

                return EncerrarTag(etiqueta.TrimCRLF(), modoHtml);
            }
        }
        else if (Texto != null)
        {
            var texto = Texto.WordWrap(longitudLinea, true, AlineacionTexto == Tipos.AlineacionTexto.Derecha);

            if (AlineacionTexto == Tipos.AlineacionTexto.Centro)
            {
                var lineas = new System.Collections.Generic.List<string>(texto.Split(Environment.NewLine.ToCharArray(),
                    StringSplitOptions.RemoveEmptyEntries));

                var sb = new System.Text.StringBuilder();

                lineas.ForEach(l =>
                {
                    var linea = l.Trim();
                    if (linea.Length >= longitudLinea)
                    {
                        sb.Append(linea);
                        sb.Append(Environment.NewLine);
                    }
                    else
                    {
                        // Integer division puts an odd leftover column on the right. A 5-character
                        // piece at width 40 gets 17 columns on the left and 18 on the right.
                        var hueco = (longitudLinea - linea.Length) / 2;
                        // Rule lines pad with Relleno instead of spaces, giving for example 17
                        // dashes, the text, then 18 dashes.
                        if (EsHr)
                            sb.Append(linea.PadLeft(linea.Length + hueco, Relleno).PadRight(longitudLinea, Relleno));
                        else
                            sb.Append(linea.PadLeft(linea.Length + hueco).PadRight(longitudLinea));
                        sb.Append(Environment.NewLine);
                    }
                });

                return EncerrarTag(sb.ToString().TrimCRLF(), modoHtml);
            }
            else
                return EncerrarTag(texto, modoHtml);
        }

        return string.Empty;
    }
    #endregion
}
