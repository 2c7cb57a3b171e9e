/*
 * Validates Peruvian identifiers in two forms. ReconocerRIF cleans the input with LimpiarRif and
 * tries it first as an 11-digit RUC with VerificarRIF. Failing that, it tries an 8-digit document
 * with VerificarCedula, which derives a check character. Results live in Cuerpo and _verificacion,
 * which ValorSalida joins with a dash for the document and without one for the RUC.
 */
using PribeBex.Base.Tipos;
using PribeBex.Base.Utils.Texto;

namespace PribeBex.Base.Utils.Fiscal.pe;

public class InfoFiscalPE : InfoFiscal
{
    private string _verificacion;

    #region constructores

    public InfoFiscalPE() => EtiquetaIdentificacion = Res.Texto.EtiquetaIdentificacionFiscalPE;

    #endregion

    public override string CodigoArea => "51";
    public override string EtiquetaInfoFiscal => "RUC";

    /// <summary>
    /// For a RUC, _verificacion stays empty, so the full 11 digits come back unchanged.
    /// </summary>
    public override string ValorSalida
    {
        get
        {
            if (EsValido)
            {
                if (EsCedula)
                    return $"{Cuerpo}-{_verificacion}";
                return $"{Cuerpo}{_verificacion}";
            }

            return string.Empty;
        }
    }

    public override string ValorCodigoSalida => ValorSalida;
    public override string Pais => Paises.Peru;

    public override string SiglasIVA => "IGV";

    public override void ReconocerRIF(string Valor)
    {
        // Resetting first keeps a failed call from reporting the previous ID.
        LimpiarCampos();
        LimpiarRif(ref Valor);
        string cuerpo = null;
        string verificador = null;
        // The cleaned value is tested whole as a RUC. The document check then receives the same
        // string and returns its own body and check character through the refs.
        Cuerpo = Valor;
        EsRIF = VerificarRIF(Cuerpo);
        if (EsRIF)
        {
            TipoPersona = TipoPersona.Juridica;
            TipoContribuyente = TipoContribuyente.Contribuyente;
            return;
        }

        TipoPersona = TipoPersona.Natural;

        EsCedula = VerificarCedula(Cuerpo, ref cuerpo, ref verificador);
        if (EsCedula)
        {
            // Set explicitly because the EsRIF setter above left NoContribuyente.
            TipoContribuyente = TipoContribuyente.Contribuyente;
            Cuerpo = cuerpo;
            _verificacion = verificador;
            return;
        }

        // Neither form matched, so Cuerpo is blanked instead of keeping the cleaned input.
        Cuerpo = "";
        _verificacion = "";
    }

    private void LimpiarCampos()
    {
        Cuerpo = string.Empty;
        _verificacion = string.Empty;
        mErrorLimpiando = false;
        EsRIF = false;
        EsCedula = false;
    }

    /// <summary>
    /// Keeps digits anywhere, a letter A to K only as the last character, and a dash only as the
    /// second-to-last; anything else is dropped and sets mErrorLimpiando. Example: " 12345678-k "
    /// becomes "12345678-K" with no error, while "1234-5678" becomes "12345678" with the flag set.
    /// Positions are 1-based, as Mid uses them.
    /// </summary>
    private void LimpiarRif(ref string T)
    {
        var limpio = "";
        T = Extensiones.Trim(T);
        T = T.UCase();
        var longitud = T.Len();
        for (var index = 1; index <= longitud; ++index)
        {
            var caracter = T.Mid(index, 1);
            switch (caracter)
            {
                case "0":
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                    limpio += caracter;
                    continue;
                case "A":
                case "B":
                case "C":
                case "D":
                case "E":
                case "F":
                case "G":
                case "H":
                case "I":
                case "J":
                case "K":
                    if (index == longitud)
                    {
                        limpio += caracter;
                        continue;
                    }

                    mErrorLimpiando = true;
                    continue;
                case "-":
                    if (index == longitud - 1)
                    {
                        limpio += caracter;
                        continue;
                    }

                    mErrorLimpiando = true;
                    continue;
            }

            mErrorLimpiando = true;
        }

        T = limpio;
    }

    private bool VerificarCedula(string Entrada, ref string Cuerpo, ref string Verificador)
    {
        var digitos = new int[8];
        var pesos = new int[8];
        var tablaVerificador = new int[12];
        Entrada = Extensiones.Trim(Entrada);
        if (!(Entrada.Len() == 8 | Entrada.Len() == 9 | Entrada.Len() == 10))
        {
            return false;
        }

        // A dash in ninth place out of ten characters separates the check character; removing it
        // leaves nine characters.
        if (Entrada.Len() == 10 & (Entrada.Mid(9, 1) ?? "") == "-")
        {
            Entrada = Entrada.Replace("-", "");
        }

        if (!(Entrada.Len() == 8 | Entrada.Len() == 9))
        {
            return false;
        }

        // A non-digit ninth character is dropped before the numeric test. The body is always the
        // first eight characters.
        if (Entrada.Len() == 9 && !Entrada.Right(1).IsNumeric())
        {
            Entrada = Entrada.Left(8);
        }

        if (!Entrada.IsNumeric())
        {
            return false;
        }

        pesos[0] = 3;
        pesos[1] = 2;
        pesos[2] = 7;
        pesos[3] = 6;
        pesos[4] = 5;
        pesos[5] = 4;
        pesos[6] = 3;
        pesos[7] = 2;
        for (var index = 0; index <= 7; ++index)
        {
            var numString = Entrada.Mid(index + 1, 1);

            if (numString.IsNumeric())
            {
                digitos[index] = Convert.ToInt32(numString);
            }
            else
            {
                return false;
            }
        }

        // Example: "12345678" weighs to 3+4+21+24+25+24+21+16 = 138, and 138 % 11 = 6, so the
        // index is 5 and the table gives "1". ValorSalida then shows "12345678-1".
        var suma = 0;
        for (var index = 0; index <= 7; ++index)
        {
            suma += digitos[index] * pesos[index];
        }

        // indiceVerificador ranges from 1 to 11, so tablaVerificador needs 12 slots. Index 0 is never reached.
        var indiceVerificador = 11 - suma % 11;

        tablaVerificador[0] = 6;
        tablaVerificador[1] = 7;
        tablaVerificador[2] = 8;
        tablaVerificador[3] = 9;
        tablaVerificador[4] = 0;
        tablaVerificador[5] = 1;
        tablaVerificador[6] = 1;
        tablaVerificador[7] = 2;
        tablaVerificador[8] = 3;
        tablaVerificador[9] = 4;
        tablaVerificador[10] = 5;
        tablaVerificador[11] = 6;
        Verificador = tablaVerificador[indiceVerificador].ToString();
        Cuerpo = Entrada.Left(8);
        return true;
    }

    /// <summary>
    /// Accepts only 11 digits that begin with 10, 15, 17 or 20 and whose last digit matches a
    /// weighted mod-11 check over the first ten.
    /// </summary>
    private bool VerificarRIF(string Entrada)
    {
        var digitos = new int[10];
        if (Entrada.Len() != 11)
        {
            return false;
        }

        if (!Entrada.IsNumeric())
        {
            return false;
        }

        if ((Entrada.Mid(1, 2) ?? "") != "10" & (Entrada.Mid(1, 2) ?? "") != "15" & (Entrada.Mid(1, 2) ?? "") != "17" &
            (Entrada.Mid(1, 2) ?? "") != "20")
        {
            return false;
        }

        var numString = Entrada.Right(1);

        var verificadorEntrada = 0;
        if (numString.IsNumeric())
        {
            verificadorEntrada = Convert.ToInt32(numString);
        }
        else
        {
            return false;
        }

        System.Collections.Generic.List<int> pesos = [5, 4, 3, 2, 7, 6, 5, 4, 3, 2];
        for (var index = 0; index <= 9; ++index)
        {
            numString = Entrada.Mid(index + 1, 1);

            if (numString.IsNumeric())
            {
                digitos[index] = Convert.ToInt32(numString);
            }
            else
            {
                return false;
            }
        }

        // Example: "20123456786" weighs digits 2,0,1,2,3,4,5,6,7,8 by 5,4,3,2,7,6,5,4,3,2 to 148.
        // Then 148 - 13*11 = 5 and 11 - 5 = 6, which equals the last digit, so it passes.
        var suma = 0;
        for (var index = 0; index <= 9; ++index)
        {
            suma += digitos[index] * pesos[index];
        }

        // verificadorComputado falls in 1 to 11; only 10 and 11 are remapped below.
        var cociente = suma / 11;
        var verificadorComputado = 11 - (suma - cociente * 11);
        if (verificadorComputado == 10)
        {
            verificadorComputado = 0;
        }

        if (verificadorComputado == 11)
        {
            verificadorComputado = 1;
        }

        if (verificadorEntrada == verificadorComputado)
        {
            return true;
        }

        return false;
    }
}
