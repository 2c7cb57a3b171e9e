/*
 * Fills the base function table with ESC/P sequences, then calls InicializarBase. A function given
 * two arrays sends one on the opening tag and the other on the closing tag. A function given one
 * array sends it on the opening tag, and its closing tag is dropped. dobleAltura, quad and the
 * three justifications get no bytes, so their tags are simply removed from the text.
 */
namespace PribeBex.Base.Utils.RawPrint;

/// <summary>
/// Emulación de impresiones ESC/P para impresoras ESC/P.
/// <para />
/// http://files.support.epson.com/pdf/general/escp2ref.pdf
/// </summary>
public class EmulacionImpresionEscP :
    EmulacionImpresionBase
{
    #region Bytes

    /// <summary>
    /// These int constants fit in a byte, so the collection expressions below convert to byte[].
    /// Any element above 255 would not compile.
    /// </summary>
    private const int esc = 0x1B;
    private const int gs = 0x1D;

    #endregion

    public EmulacionImpresionEscP()
    {
        italicas = new FuncionImpresion(tituloItalicas, [esc, 52], [esc, 53]);
        comprimida = new FuncionImpresion(tituloComprimida, [0xF], [0x12]);
        saltoPagina = new FuncionImpresion(tituloSaltoPagina, [0x0C]);
        largoPagina = new FuncionImpresion(tituloLargoPagina, [esc, 0x43]);

        caracter10Cpi = new FuncionImpresion(tituloCaracter10Cpi, [esc, 33, 0]);
        caracter12Cpi = new FuncionImpresion(tituloCaracter12Cpi, [esc, 33, 1]);

        inicializar = new FuncionImpresion(tituloInicializar, [esc, 0x40]);

        negrita = new FuncionImpresion(tituloNegrita, [esc, 69], [esc, 70]);
        invertido = new FuncionImpresion(tituloInvertido, [gs, 66, 1], [gs, 66, 0]);
        subrayado = new FuncionImpresion(tituloSubrayado, [esc, 45, 1], [esc, 45, 0]);

        dobleAltura = new FuncionImpresion(tituloDobleAltura);
        quad = new FuncionImpresion(tituloQuad);

        expandida = new FuncionImpresion(tituloExpandida, [esc, 14], [esc, 20]);

        justificarIzquierda = new FuncionImpresion(tituloJustificarIzquierda);
        justificarDerecha = new FuncionImpresion(tituloJustificarDerecha);
        centrar = new FuncionImpresion(tituloCentrar);

        cortarPapel = new FuncionImpresion(tituloCortarPapel, [gs, 86, 1]);

        emitirSonido = new FuncionImpresion(tituloEmitirSonido, [esc, 66, 4, 5]);

        nuevaLinea = new FuncionImpresion(tituloNuevaLinea, [0xa]);

        aperturaGaveta = new FuncionImpresion(tituloAperturaGaveta, [esc, 112, 0, 100, 100]);

        InicializarBase();
    }
}
