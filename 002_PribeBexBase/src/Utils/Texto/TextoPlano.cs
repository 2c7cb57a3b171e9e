namespace PribeBex.Base.Utils.Texto;

/// <summary>
/// Documento de texto plano hecho de líneas <see cref="TextoPlanoLinea"/>; los anchos de las
/// columnas (monto, etiqueta de monto y etiqueta de texto) son los más anchos de todas sus líneas.
/// </summary>
public class TextoPlano
{
    public TextoPlano(int longitudLinea)
    {
        LongitudLinea = longitudLinea;
    }

    public int LongitudLinea { get; set; }

    public List<TextoPlanoLinea> Lineas { get; } = new();

    /// <summary>
    /// Las líneas de salida del documento: cada <see cref="TextoPlanoLinea"/> puede dar varias.
    /// </summary>
    public IEnumerable<string> TotalLineas(bool modoHtml = false)
    {
        var longitudMonto = Lineas.Select(l => l.LongitudMonto).DefaultIfEmpty().Max();
        var longitudEtiquetaMonto = Lineas.Select(l => l.LongitudEtiquetaMonto).DefaultIfEmpty().Max();
        var longitudEtiquetaTexto = Lineas.Select(l => l.LongitudEtiquetaTexto).DefaultIfEmpty().Max();

        return Lineas.SelectMany(l => l.TextoSalida(LongitudLinea, longitudMonto, longitudEtiquetaMonto, longitudEtiquetaTexto, modoHtml)
            .ListadoLineas(StringSplitOptions.None));
    }
}
