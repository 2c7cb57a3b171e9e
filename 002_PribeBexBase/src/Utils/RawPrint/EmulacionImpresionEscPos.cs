/*
 * Fills the base function table with ESC/POS sequences and finishes with InicializarBase.
 * italicas, comprimida, saltoPagina, largoPagina and both Cpi functions get no bytes here, so
 * their tags disappear from the output. Each justification has a single sequence, so its closing
 * tag is dropped.
 */
namespace PribeBex.Base.Utils.RawPrint;

/// <summary>
/// Emulación de impresiones ESC/POS para impresoras ESC/POS.
/// <para />
/// https://www.escpos.com/#/
/// </summary>
public class EmulacionImpresionEscPos :
    EmulacionImpresionBase
{
    #region Bytes

    private const int esc = 0x1B;
    private const int gs = 0x1D;
    private const int fs = 0x1C;

    #endregion

    public EmulacionImpresionEscPos()
    {
        italicas = new FuncionImpresion(tituloItalicas);
        comprimida = new FuncionImpresion(tituloComprimida);
        saltoPagina = new FuncionImpresion(tituloSaltoPagina);
        largoPagina = new FuncionImpresion(tituloLargoPagina);

        caracter10Cpi = new FuncionImpresion(tituloCaracter10Cpi);
        caracter12Cpi = new FuncionImpresion(tituloCaracter12Cpi);

        inicializar = new FuncionImpresion(tituloInicializar, [esc, 0x40]);

        negrita = new FuncionImpresion(tituloNegrita, [esc, 0x45, 0x1], [esc, 0x45, 0x0]);
        invertido = new FuncionImpresion(tituloInvertido, [gs, 0x42, 0x1], [gs, 0x42, 0x0]);
        subrayado = new FuncionImpresion(tituloSubrayado, [esc, 0x2D, 0x1], [esc, 0x2D, 0x0]);

        // dobleAltura and expandida use the same closing bytes, so closing either tag sends an
        // identical sequence.
        dobleAltura = new FuncionImpresion(tituloDobleAltura, [esc, 0x21, 0x10], [esc, 0x21, 0x0]);

        // "Ancho doble"
        expandida = new FuncionImpresion(tituloExpandida, [esc, 0x21, 0x20], [esc, 0x21, 0x0]);
        // "Cuádruple"
        quad = new FuncionImpresion(tituloQuad, [fs, 38, fs, 87, 1], [fs, 87, 0, fs, 46]);

        justificarIzquierda = new FuncionImpresion(tituloJustificarIzquierda, [esc, 0x61, 0x00]);
        justificarDerecha = new FuncionImpresion(tituloJustificarDerecha, [esc, 0x61, 0x02]);
        centrar = new FuncionImpresion(tituloCentrar, [esc, 0x61, 0x01]);

        cortarPapel = new FuncionImpresion(tituloCortarPapel, [gs, 86, 1]);

        nuevaLinea = new FuncionImpresion(tituloNuevaLinea, [0xa]);

        // The drawer and sound functions have only an opening sequence, so a closing tag for
        // either one is removed.
        aperturaGaveta = new FuncionImpresion(tituloAperturaGaveta, [esc, 112, 0, 60, 120]);

        emitirSonido = new FuncionImpresion(tituloEmitirSonido, [esc, 0x42, 4, 5]);

        InicializarBase();
    }
}
