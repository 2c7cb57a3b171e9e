/*
 * Recognises a Colombian NIT or ID number and reports its parts and kind. ReconocerRIF runs a
 * fixed sequence: it resets the state, cleans the text, and splits body and check digit at the
 * hyphen. Then, only if cleaning found no bad character, it validates the check digit with
 * VerificarNit and sets EsRIF, EsCedula and TipoPersona. The body and check digit kept in Cuerpo
 * and mVerificacion are what ValorCodigoSalida later joins for output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PribeBex.Base.Res;
using PribeBex.Base.Tipos;
using PribeBex.Base.Utils.Texto;

namespace PribeBex.Base.Utils.Fiscal.co;

public class InfoFiscalCO : InfoFiscal
{
    public const string RF_AUTORRETENEDOR = "AUTORRETENEDOR";
    public const string RF_GRAN_CONTRIBUYENTE = "GRANCONT";
    public const string RF_REGIMEN_SIMPLE = "REGIMENSIMPLE";
    public const string RF_AGENTE_RETENCION_IVA = "AGENTERETENCIONIVA";

    /// <summary>
    /// A verified NIT with a 9-digit body is a company. Because VerificarNit needs more than this
    /// many characters, any body shorter than 9 digits can never pass as a NIT.
    /// </summary>
    private const int longitudCuerpoNitEmpresa = 9;
    private const int longitudCuerpoCedula = 10;
    private const int longitudMinimaCuerpoCedula = 5;
    /// <summary>
    /// Upper limit on body plus check digit in VerificarNit. It caps the body at 15 digits, so
    /// weight positions stay within the 0..14 that NumeroPrimoSegunPosicion covers.
    /// </summary>
    private const int longitudMaximaEntrada = 16;

    private string mVerificacion;

    public InfoFiscalCO()
    {
        EtiquetaIdentificacion = Res.Texto.EtiquetaIdentificacionFiscalCO;

        Responsabilidades = [RF_AUTORRETENEDOR, RF_GRAN_CONTRIBUYENTE, RF_REGIMEN_SIMPLE];
    }

    public override string CodigoArea => "57";
    public override string EtiquetaInfoFiscal => "NIT";

    public override string ValorSalida => ValorCodigoSalida;

    public override string ValorCodigoSalida
    {
        get
        {
            if (EsValido)
            {
                // Without a check digit the body is returned alone, with no hyphen.
                string temp = string.IsNullOrWhiteSpace(mVerificacion) ? Cuerpo : $"{Cuerpo}-{mVerificacion}";

                // Leading zeros are dropped from the output; an all-zero value leaves it empty.
                while (temp.FirstOrDefault() == '0')
                {
                    temp = temp.Remove(0, 1);
                }

                return temp;
            }
            return string.Empty;
        }
    }

    public override string Pais => Tipos.Paises.Colombia;

    public override void ReconocerRIF(string Valor)
    {
        Log.LogHandler.LogInfo("Reconocer NIT " + Valor, Log.LogHandler.LogType.General);

        LimpiarCampos();
        LimpiarRif(ref Valor);
        ExtraerVerificacion(Valor);
        FormatearCuerpo();

        // After a cleaning error EsRIF and EsCedula stay false as LimpiarCampos left them, and
        // TipoPersona is not touched.
        if (!mErrorLimpiando)
        {
            if (!string.IsNullOrWhiteSpace(Cuerpo) && !string.IsNullOrWhiteSpace(mVerificacion))
            {
                string digito = "";
                // Body and check digit are joined again because VerificarNit takes the last
                // character as the digit to compare.
                EsRIF = VerificarNit(Cuerpo + mVerificacion, ref digito);
            }

            if (EsRIF)
            {
                if (Cuerpo.Len() == longitudCuerpoNitEmpresa)
                {
                    TipoPersona = TipoPersona.Juridica;
                }
                else
                {
                    TipoPersona = TipoPersona.Natural;
                }
            }
            else
            {
                // A value that fails the NIT check is treated as a natural person. A body of 5 to
                // 10 digits still sets EsCedula.
                TipoPersona = TipoPersona.Natural;

                int len = Cuerpo.Len();
                if (len <= longitudCuerpoCedula && len >= longitudMinimaCuerpoCedula)
                {
                    EsCedula = true;
                }
            }
            Log.LogHandler.LogInfo($"Resultado verificación NIT: Valor {ValorCodigoSalida}, Persona: {TipoPersona}, Contribuyente: {TipoContribuyente}, EsNit: {EsRIF}, EsCedula: {EsCedula}", Log.LogHandler.LogType.General);
        }
    }

    private void LimpiarCampos()
    {
        Cuerpo = string.Empty;
        mVerificacion = string.Empty;
        mErrorLimpiando = false;
        EsRIF = false;
        EsCedula = false;
    }

    private void LimpiarRif(ref string T)
    {
        string limpio = "";
        // Dots are dropped and digits and hyphens kept. Any other character sets mErrorLimpiando,
        // but the loop still finishes, so T always ends as the digits and hyphens found.
        T = Texto.Extensiones.Trim(T);
        T = T.UCase();

        int len = T.Len();
        for (int i = 1; i <= len; i++)
        {
            string c = T.Mid(i, 1);
            switch (c)
            {
                case ".":
                    continue;
                case "-":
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
                    limpio += c;
                    break;
                default:
                    Log.LogHandler.LogInfo("Se encontraron caracteres no admitidos en NIT: " + c, Log.LogHandler.LogType.General);
                    mErrorLimpiando = true;
                    break;
            }
        }
        T = limpio;
    }

    public string DigitoVerificador => mVerificacion;

    private void ExtraerVerificacion(string T)
    {
        mVerificacion = string.Empty;
        Cuerpo = string.Empty;

        List<string> partes = new List<string>(T.Split('-'));
        // Two or more hyphens give three or more parts, which match no case and leave body and
        // check digit empty. In that case neither EsRIF nor EsCedula can be set.
        switch (partes.Count)
        {
            case 1:
                Cuerpo = partes[0];
                break;
            case 2:
                Cuerpo = partes[0];
                mVerificacion = partes[1];
                break;
        }

        Log.LogHandler.LogInfo("Cuerpo: " + Cuerpo + ", Verificador: " + DigitoVerificador, Log.LogHandler.LogType.General);
    }

    private static void FormatearCuerpo()
    {
    }

    [System.Diagnostics.DebuggerStepThrough]
    private static int NumeroPrimoSegunPosicion(int posicion)
    {
        // Weight for a body digit counted from the right, starting at position 0. Positions past
        // 14 give 0.
        switch (posicion)
        {
            case 0: return 3;
            case 1: return 7;
            case 2: return 13;
            case 3: return 17;
            case 4: return 19;
            case 5: return 23;
            case 6: return 29;
            case 7: return 37;
            case 8: return 41;
            case 9: return 43;
            case 10: return 47;
            case 11: return 53;
            case 12: return 59;
            case 13: return 67;
            case 14: return 71;
            default: return 0;
        }
    }

    private static bool VerificarNit(string entrada, ref string dv)
    {
        bool res = false;
        int longitud;
        int len = entrada.Len();
        dv = "";
        // Only 10 to 16 characters are checked: a body of 9 to 15 digits plus one check digit.
        if (len > longitudCuerpoNitEmpresa && len <= longitudMaximaEntrada)
        {
            longitud = len - 1;
        }
        else
        {
            return res;
        }
        int suma = 0;
        // Digits are read right to left. With i = 1 the last body digit gets weight 3, with i = 2
        // the one before it gets 7, and so on.
        for (int i = 1; i <= longitud; i++)
        {
            int dig = int.Parse(entrada.Mid(longitud - i + 1, 1));
            int primo = NumeroPrimoSegunPosicion(i - 1);
            suma += dig * primo;
        }

        int verificador;
        verificador = suma % 11;
        // Remainders 0 and 1 are used as the digit itself, and any other remainder becomes 11
        // minus it. Example: body 123456789 weighs to 665, and 665 % 11 = 5, so the check digit is
        // 6 and 1234567896 passes.
        verificador = verificador > 1 ? 11 - verificador : verificador;
        res = int.Parse(entrada.Right(1)) == verificador;
        dv = $"{verificador}";

        Log.LogHandler.LogInfo($"Nit verificado: {res}", Log.LogHandler.LogType.General);
        return res;
    }
}
