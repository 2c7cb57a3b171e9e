using System;
using PribeBex.Base.Utils.Texto;

namespace PribeBex.Base.Utils.RawPrint;

/// <summary>
/// Función de emulación de impresion
/// </summary>
public class FuncionImpresion
{
    protected byte[] activar = Array.Empty<byte>();
    private string? secuenciaDesactivar;
    private System.Text.Encoding? encodingActual;
    protected byte[] desactivar = Array.Empty<byte>();
    protected bool swiche;
    private string? tagApertura;
    private string? tagAperturaFuncion;
    private string? tagCierre;
    private string? tagCierreFuncion;

    /// <summary>
    /// Función con secuencia para activar y secuencia para desactivar
    /// </summary>
    /// <param name="tituloTag"></param>
    /// <param name="BytesActivar"></param>
    /// <param name="BytesDesactivar"></param>
    public FuncionImpresion(string tituloTag, byte[] BytesActivar, byte[] BytesDesactivar)
    {
        TituloTag = tituloTag;
        activar = BytesActivar;
        desactivar = BytesDesactivar;
        // Switch functions also replace their closing tag.
        swiche = true;
    }

    /// <summary>
    /// Función sin secuencia de desactivado
    /// </summary>
    /// <param name="tituloTag"></param>
    /// <param name="BytesActivar"></param>
    public FuncionImpresion(string tituloTag, byte[] BytesActivar)
    {
        TituloTag = tituloTag;
        activar = BytesActivar;
        desactivar = Array.Empty<byte>();
        // Has no closing sequence; a closing tag in the text is removed.
        swiche = false;
    }

    /// <summary>
    /// Función sin secuencia a enviar
    /// </summary>
    /// <param name="tituloTag"></param>
    public FuncionImpresion(string tituloTag)
    {
        TituloTag = tituloTag;
        activar = Array.Empty<byte>();
        desactivar = Array.Empty<byte>();
        swiche = true;
    }

    /// <summary>
    /// Es de typo swiche (ON/OFF)
    /// </summary>
    public bool Swiche => swiche;

    /// <summary>
    /// Hexadecimales para iniciar
    /// </summary>
    public byte[] Activar => activar;

    /// <summary>
    /// Hexadecimales para cerrar
    /// </summary>
    public byte[] Desactivar => desactivar;

    public string SecuenciaActivar { get; private set; }

    /// <summary>
    /// Encoding Actual
    /// </summary>
    public System.Text.Encoding EncodingActual
    {
        get => encodingActual;
        set
        {
            encodingActual = value;
            // The tags must be in the same encoding as the text they are compared with, otherwise
            // Replace finds nothing.
            tagAperturaFuncion = tagApertura.CambiarEncodingAnsi(encodingActual);
            tagCierreFuncion = tagCierre.CambiarEncodingAnsi(encodingActual);

            // Encodes the bytes as a string so they can be put into the text; Sustituir in the
            // emulation turns that string back into bytes with the same encoding.
            SecuenciaActivar = encodingActual.GetString(activar);
            secuenciaDesactivar = encodingActual.GetString(desactivar);
        }
    }

    /// <summary>
    /// Titulo para tags
    /// </summary>
    private string TituloTag
    {
        set
        {
            tagApertura = string.Format("<{0}>", value);
            tagCierre = string.Format("</{0}>", value);
        }
    }

    /// <summary>
    /// Sustituya si dentro del texto de entrada se encuentran los tag de esta función
    /// (En esta instancia, el encoding de entrada es Ansi/Latin1/WesternEuropean)
    /// </summary>
    /// <param name="textoAnsi">Debe ser Encoding Ansi</param>
    /// <param name="sustituirNulo">Sustituir por nulo, esto para poder guardar como txt, sino desaparecerían las funciones, es decir que
    /// solo la secuencia es objtenible al momento de imprimir.</param>
    /// <returns></returns>
    public string Sustituir(string textoAnsi, bool sustituirNulo = false)
    {
        if (textoAnsi != null)
        {
            var secuenciaApertura = sustituirNulo ? string.Empty : SecuenciaActivar;

            // Needs EncodingActual to have been set, because the converted tags are only filled in
            // by that setter.
            textoAnsi = textoAnsi.Replace(tagAperturaFuncion, secuenciaApertura);

            // exsite desactivar y sustituiremos por nulo o por secuencia desactivar; sin swiche el
            // tag de cierre solo se quita
            var secuenciaCierre = sustituirNulo || !Swiche ? string.Empty : secuenciaDesactivar;
            textoAnsi = textoAnsi.Replace(tagCierreFuncion, secuenciaCierre);
        }

        return textoAnsi;
    }
}
