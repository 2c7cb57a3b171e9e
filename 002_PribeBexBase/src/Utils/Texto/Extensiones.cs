using System.Text;
using VB = Microsoft.VisualBasic;

namespace PribeBex.Base.Utils.Texto;

/// <summary>
/// Funciones de texto con la semántica de Visual Basic (posiciones desde 1; un texto nulo da "" o 0)
/// y utilidades propias para texto plano e impresión.
/// </summary>
public static class Extensiones
{
    public static string Left(this string texto, int longitud) => VB.Strings.Left(texto, longitud);

    public static string Right(this string texto, int longitud) => VB.Strings.Right(texto, longitud);

    public static string Mid(this string texto, int inicio) => VB.Strings.Mid(texto, inicio) ?? "";

    public static string Mid(this string texto, int inicio, int longitud) => VB.Strings.Mid(texto, inicio, longitud) ?? "";

    public static int Len(this string texto) => VB.Strings.Len(texto);

    public static string UCase(this string texto) => VB.Strings.UCase(texto) ?? "";

    public static int InStr(this string texto, string buscado) => VB.Strings.InStr(texto, buscado);

    /// <summary>
    /// El código del carácter (Unicode), también fuera de ASCII como la Ñ; 0 para un texto vacío.
    /// </summary>
    public static int Asc(this string texto) => string.IsNullOrEmpty(texto) ? 0 : texto[0];

    public static string Hex(this int numero) => VB.Conversion.Hex(numero);

    public static bool IsNumeric(this string texto) => VB.Information.IsNumeric(texto);

    public static string Trim(string texto) => VB.Strings.Trim(texto) ?? "";

    public static string Replace(string texto, string buscado, string reemplazo) => VB.Strings.Replace(texto, buscado, reemplazo) ?? "";

    public static string Repetir(string texto, int veces) => veces <= 0 ? "" : string.Concat(Enumerable.Repeat(texto, veces));

    public static string TrimCRLF(this string texto) => texto?.Trim('\r', '\n');

    public static List<string> ListadoLineas(this string texto, StringSplitOptions opciones) =>
        (texto ?? "").Split(["\r\n", "\n", "\r"], opciones).ToList();

    /// <summary>
    /// El texto tal como queda tras pasar por la codificación dada (los caracteres que no tiene
    /// se sustituyen).
    /// </summary>
    public static string CambiarEncodingAnsi(this string texto, Encoding encoding) =>
        texto == null ? null : encoding.GetString(encoding.GetBytes(texto));

    /// <summary>
    /// El texto entre &lt;tag&gt; y &lt;/tag&gt;, o null si no está; <paramref name="lineas"/> recibe sus líneas.
    /// </summary>
    public static string TextoEntreTag(this string texto, string tag, ref string[] lineas)
    {
        var apertura = $"<{tag}>";
        var inicio = texto?.IndexOf(apertura, StringComparison.Ordinal) ?? -1;
        var fin = inicio < 0 ? -1 : texto.IndexOf($"</{tag}>", inicio + apertura.Length, StringComparison.Ordinal);
        if (fin < 0)
        {
            lineas = null;
            return null;
        }

        var contenido = texto.Substring(inicio + apertura.Length, fin - inicio - apertura.Length);
        lineas = contenido.ListadoLineas(StringSplitOptions.None).ToArray();
        return contenido;
    }

    /// <summary>
    /// Parte el texto en líneas de a lo sumo <paramref name="ancho"/> caracteres, cortando entre
    /// palabras (una palabra más larga se corta), unidas con Environment.NewLine; con
    /// <paramref name="rellenar"/> cada línea se completa hasta el ancho, a la izquierda si se alinea a la derecha.
    /// </summary>
    public static string WordWrap(this string texto, int ancho, bool rellenar, bool alinearDerecha = false, char relleno = ' ')
    {
        if (ancho <= 0) return texto ?? "";

        var lineas = new List<string>();
        foreach (var parrafo in (texto ?? "").ListadoLineas(StringSplitOptions.None))
        {
            var linea = new StringBuilder();
            foreach (var palabra in parrafo.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                var resto = palabra;
                while (resto.Length > 0)
                {
                    var separador = linea.Length > 0 ? 1 : 0;
                    if (linea.Length + separador + resto.Length <= ancho)
                    {
                        linea.Append(separador == 1 ? " " : "").Append(resto);
                        resto = "";
                    }
                    else if (linea.Length > 0)
                    {
                        lineas.Add(linea.ToString());
                        linea.Clear();
                    }
                    else
                    {
                        lineas.Add(resto.Substring(0, ancho));
                        resto = resto.Substring(ancho);
                    }
                }
            }
            lineas.Add(linea.ToString());
        }

        if (rellenar)
            lineas = lineas.Select(l => alinearDerecha ? l.PadLeft(ancho, relleno) : l.PadRight(ancho, relleno)).ToList();

        return string.Join(Environment.NewLine, lineas);
    }
}
