/*
 * Keeps the tag-to-sequence table shared by the printer emulations and turns a line of text into
 * the bytes a raw printer receives. Each subclass assigns every FuncionImpresion field in its
 * constructor and then calls InicializarBase. That call gathers the fields into funciones and sets
 * the default code page. Setting CodePage pushes the chosen encoding into each function, which
 * rebuilds its tag text and sequences. Sustituir then converts the text to that encoding, lets
 * each function replace its tags, and encodes the result.
 */
using System.Collections.Generic;
using System.Text;
using PribeBex.Base.Log;
using PribeBex.Base.Utils.Texto;

namespace PribeBex.Base.Utils.RawPrint;

/// <summary>
/// Base para emulaciones de impresión
/// </summary>
public abstract class EmulacionImpresionBase
{
    /// <summary>
    /// Estandar en Europa Occidental 
    /// </summary>
    // cp437, ibm850 and gb18030 are only found by name once the code pages provider is registered.
    static EmulacionImpresionBase() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

    public const string EmulacionCodePagePredeterminado = "cp437";

    /// <summary>
    /// Estandar para impresión en tickeras en China
    /// </summary>
    public const string EmulacionCodePageChinoSimplificado = "gb18030";

    /// <summary>
    /// Encodig para headerName "IBM850"
    /// </summary>
    public const string EmulacionCodePageMultiLingual = "ibm850";

    #region Tags funciones de impresión

    protected FuncionImpresion aperturaGaveta;

    protected string tituloAperturaGaveta = "abrirgaveta";

    protected FuncionImpresion caracter10Cpi;
    protected string tituloCaracter10Cpi = "s10";
    protected FuncionImpresion caracter12Cpi;

    protected string tituloCaracter12Cpi = "s12";

    // Justificaciones
    protected FuncionImpresion centrar;

    protected string tituloCentrar = "centrar";
    private string codePage;

    protected FuncionImpresion comprimida;
    protected string tituloComprimida = "c";
    protected FuncionImpresion cortarPapel;

    protected string tituloCortarPapel = "cortarpapel";

    protected FuncionImpresion dobleAltura;
    protected string tituloDobleAltura = "da";
    protected FuncionImpresion emitirSonido;
    protected string tituloEmitirSonido = "emitirsonido";

    /// <summary>
    /// Encoding actual para inicializar e intentar convertir el texto
    /// </summary>
    protected Encoding encodingActual;
    protected FuncionImpresion expandida;
    protected string tituloExpandida = "e";
    protected FuncionImpresion quad;
    protected string tituloQuad = "q";
    /// <summary>
    /// This stays null until InicializarBase runs, and the null checks in CodePage and Sustituir
    /// rely on that.
    /// </summary>
    private List<FuncionImpresion> funciones;
    protected FuncionImpresion inicializar;


    protected string tituloInicializar = "inicializar";
    protected FuncionImpresion invertido;
    protected string tituloInvertido = "inv";
    protected FuncionImpresion italicas;

    protected string tituloItalicas = "i";

    protected FuncionImpresion justificarDerecha;

    protected string tituloJustificarDerecha = "derecha";
    protected FuncionImpresion justificarIzquierda;
    protected string tituloJustificarIzquierda = "izquierda";
    protected FuncionImpresion largoPagina;

    protected string tituloLargoPagina = "lp";
    protected FuncionImpresion negrita;
    protected string tituloNegrita = "b";

    protected FuncionImpresion nuevaLinea;


    protected string tituloNuevaLinea = "br";
    protected FuncionImpresion saltoPagina;

    protected string tituloSaltoPagina = "sp";

    protected FuncionImpresion subrayado;

    protected string tituloSubrayado = "u";

    #endregion

    /// <summary>
    /// Encoding actual para inicializar e intentar convertir el texto
    /// </summary>
    public Encoding EncodingActual => encodingActual;

    public string CodePageNombre { get; private set; }

    public string CodePage
    {
        get => codePage;
        // GetEncoding raises ArgumentException for a name it cannot resolve, null included. The
        // error is logged and Latin1 is used in its place.
        set
        {
            try
            {
                encodingActual = Encoding.GetEncoding(value);
            }
            catch (System.ArgumentException ae)
            {
                LogHandler.LogError(
                    "Error al intentar establecer CodePage para impresion en tickera " + value, ae);

                encodingActual = Encoding.Latin1;
            }

            // Each function decodes its tags and sequences again with the new encoding, so
            // changing the code page later also changes what Sustituir emits.
            funciones?.ForEach(f => { f.EncodingActual = encodingActual; });

            // Stores a name GetEncoding takes back, and the display name apart.
            codePage = encodingActual.WebName;
            // Reading CodePage back after setting "cp437" returns the encoding's WebName, not the
            // string that was passed in.
            CodePageNombre = encodingActual.EncodingName;

            LogHandler.LogInfo(
                $"CodePage para impresión en tickera establecido en: {encodingActual.EncodingName} ({encodingActual.HeaderName})",
                LogHandler.LogType.General);
        }
    }

    #region Getters

    // Sonido
    public FuncionImpresion EmitirSonido => emitirSonido;

    /// <summary>
    /// Cortará parcialmente el papel, si la impresora lo posee
    /// </summary>
    public FuncionImpresion CortarPapel => cortarPapel;

    // Invertido
    public FuncionImpresion Invertido => invertido;

    // Justificaciones
    public FuncionImpresion JustificarIzquierda => justificarIzquierda;

    public FuncionImpresion JustificarDerecha => justificarDerecha;

    public FuncionImpresion Centrar => centrar;

    public FuncionImpresion DobleAltura => dobleAltura;

    // Inicializar
    public FuncionImpresion Inicializar => inicializar;

    public FuncionImpresion Negrita => negrita;

    public FuncionImpresion Subrayado => subrayado;

    public FuncionImpresion Italicas => italicas;

    public FuncionImpresion Comprimida => comprimida;

    public FuncionImpresion Expandida => expandida;

    public FuncionImpresion Quad => quad;

    public FuncionImpresion SaltoPagina => saltoPagina;

    public FuncionImpresion LargoPagina => largoPagina;

    public FuncionImpresion Caracter10Cpi => caracter10Cpi;

    public FuncionImpresion Caracter12Cpi => caracter12Cpi;

    public FuncionImpresion NuevaLinea => nuevaLinea;

    public FuncionImpresion AperturaGaveta => aperturaGaveta;

    #endregion

    /// <summary>
    /// With sustituirNulo set, tags become nothing and no line feed is added, and a null input
    /// gives empty bytes. Otherwise tags become their sequences and the new-line sequence ends the
    /// line, so a null input gives only that line feed.
    /// </summary>
    public byte[] Sustituir(string? textoUnicode, bool sustituirNulo = false)
    {
        string? lineaResultante = textoUnicode;

        if (lineaResultante != null)
        {
            lineaResultante = lineaResultante.CambiarEncodingAnsi(encodingActual);

            // Each tag includes its angle brackets, so a short tag such as <i> does not match
            // inside <inicializar>.
            funciones?.ForEach(f =>
            {
                lineaResultante = f.Sustituir(lineaResultante, sustituirNulo);
            });
        }

        // With the ESC/POS emulation, for example, "<b>Hola</b>" becomes the negrita activar
        // bytes, then Hola, then the negrita desactivar bytes, then 0x0A.
        if (sustituirNulo)
            return encodingActual.GetBytes(lineaResultante ?? string.Empty);
        else
            return encodingActual
                .GetBytes(string.Format("{0}{1}", lineaResultante, nuevaLinea.SecuenciaActivar));
    }

    /// <summary>
    /// Every FuncionImpresion field must be assigned before this call, because the CodePage setter
    /// below touches each entry in the list. Only functions in this list are replaced by Sustituir.
    /// </summary>
    protected void InicializarBase()
    {
        funciones = new List<FuncionImpresion>
        {
            italicas,
            comprimida,
            saltoPagina,
            largoPagina,
            caracter10Cpi,
            caracter12Cpi,
            inicializar,
            negrita,
            invertido,
            subrayado,
            dobleAltura,
            expandida,
            quad,
            justificarIzquierda,
            justificarDerecha,
            centrar,
            cortarPapel,
            nuevaLinea,
            aperturaGaveta,
            emitirSonido
        };

        // Setting the code page last gives every function its encoding and its SecuenciaActivar.
        // Before this, Sustituir has no encoding and no new-line sequence to use.
        CodePage = EmulacionCodePagePredeterminado;
    }
}
