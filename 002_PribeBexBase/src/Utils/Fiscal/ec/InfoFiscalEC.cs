/*
 * Recognises an Ecuadorian cédula or RUC. ReconocerRIF cleans the input, then tries in turn the
 * 10-digit cédula, the 13-digit RUC of a natural person, of a private company and of a public
 * entity, stopping at the first that passes. Companies set TipoPersona to Juridica. Each check
 * first tests length, province code and third digit, then recomputes the check digit with
 * Modulo10OK or Modulo11OK. Cuerpo ends up holding the whole cleaned value, unless cleaning found
 * a bad character.
 */
using PribeBex.Base.Utils.Texto;
using PribeBex.Base.Res;
using System;

namespace PribeBex.Base.Utils.Fiscal.ec;

public class InfoFiscalEC : InfoFiscal
{
    public InfoFiscalEC()
    {
        EtiquetaIdentificacion = Res.Texto.EtiquetaIdentificacionFiscalPE;
    }

    public override string EtiquetaInfoFiscal => "RUC";
    public override string CodigoArea => "593";

    /// <summary>
    /// Highest accepted value for the two-digit province code at the start; the callers also reject
    /// 00.
    /// </summary>
    private static int NUMERO_PROVINCIAS => 24;

    /// <summary>
    /// Digits before the check digit of a cédula. A cédula has this plus one (10) characters and a
    /// RUC this plus four (13).
    /// </summary>
    private static int mLongitudCuerpo => 9;
    private string _verificacion;

    public override string ValorSalida
    {
        get
        {
            if (EsValido)
            {
                return Cuerpo;
            }
            return string.Empty;
        }
    }

    public override string ValorCodigoSalida => ValorSalida;

    public override string Pais => Tipos.Paises.Ecuador;

    public override string SiglasIVA => "IVA";

    public override void ReconocerRIF(string Valor)
    {
        string cuerpo = "";
        string verificador = "";

        LimpiarCampos();
        LimpiarRif(ref Valor);
        // A cleaning error skips every check, leaving EsRIF and EsCedula false and Cuerpo empty.
        if (!mErrorLimpiando)
        {
            TipoPersona = TipoPersona.Natural;
            Cuerpo = "";
            _verificacion = "";
            EsCedula = VerificarCedula(Valor, ref cuerpo, ref verificador);
            if (EsCedula)
            {
                Cuerpo = Valor;
            }
            else
            {
                EsRIF = VerificarRUCPersonaNatural(Valor, ref cuerpo, ref verificador);
                if (EsRIF)
                {
                    Cuerpo = Valor;
                }
                else
                {
                    EsRIF = VerificarRUCSociedadPrivada(Valor, ref cuerpo, ref verificador);
                    if (!EsRIF)
                    {
                        EsRIF = VerificarRUCSociedadPublica(Valor, ref cuerpo, ref verificador);
                    }
                    if (EsRIF)
                    {
                        Cuerpo = Valor;
                        TipoPersona = TipoPersona.Juridica;
                    }
                }
            }
            // When no check passes, the cleaned value is still kept as the body.
            if (string.IsNullOrWhiteSpace(Cuerpo))
            {
                Cuerpo = Valor;
            }
        }
    }

    private void LimpiarCampos()
    {
        Cuerpo = string.Empty;
        _verificacion = string.Empty;
        mErrorLimpiando = false;
        EsRIF = false;
        EsCedula = false;
    }

    private void LimpiarRif(ref string T)
    {
        string limpio = "";
        // Digits are kept anywhere. E or P is kept only as the first character; any other
        // character, or E/P later on, sets mErrorLimpiando without stopping the loop.
        T = Texto.Extensiones.Trim(T);
        T = T.UCase();
        int i, l = T.Len();
        for (i = 1; i <= l; i++)
        {
            string cc = T.Mid(i, 1);
            switch (cc)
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
                    limpio += cc;
                    break;
                case "E":
                case "P":
                    if (i == 1)
                    {
                        limpio += cc;
                    }
                    else
                    {
                        mErrorLimpiando = true;
                    }
                    break;
                default:
                    mErrorLimpiando = true;
                    break;
            }
        }
        T = limpio;
    }

    private bool Modulo10OK(string Entrada, ref string Cuerpo, ref string Verificador)
    {
        int suma, verificador, i, proceso;
        int[] pesos;

        // numPesos is the last index, so the loop reads the first nine digits, positions 1 to 9.
        int numPesos = 8;
        suma = 0;
        pesos = new int[mLongitudCuerpo];
        pesos[0] = 2;
        pesos[1] = 1;
        pesos[2] = 2;
        pesos[3] = 1;
        pesos[4] = 2;
        pesos[5] = 1;
        pesos[6] = 2;
        pesos[7] = 1;
        pesos[8] = 2;

        // The check digit is always the last character, so Entrada must be the 10 characters that
        // end in it.
        verificador = Convert.ToInt32(Entrada.Right(1));
        for (i = 0; i <= numPesos; i++)
        {
            proceso = Convert.ToInt32(Entrada.Mid(i + 1, 1));
            proceso *= pesos[i];
            // A product of 10 or more is reduced to its digit sum by subtracting 9; for example 7
            // × 2 = 14 becomes 5.
            if (proceso >= 10)
            {
                proceso -= 9;
            }
            suma += proceso;
        }

        proceso = suma % 10;
        // The check digit is 10 minus the remainder, or 0 when the remainder is 0. Example:
        // 0912345675 gives products 0, 9, 2, 2, 6, 4, 1, 6, 5, summing to 35. The remainder is 5,
        // so the digit is 5, which matches the last character.
        if (proceso != 0)
        {
            proceso = 10 - proceso;
        }

        bool ok = verificador == proceso;
        if (ok)
        {
            Verificador = proceso.ToString() ?? "";
            Cuerpo = Entrada.Left(mLongitudCuerpo);
        }
        return ok;
    }

    private bool VerificarCedula(string Entrada, ref string Cuerpo, ref string Verificador)
    {
        if (Entrada.IsNumeric() & Entrada.Len() == mLongitudCuerpo + 1)
        {
            int prov = Convert.ToInt32(Entrada.Left(2));
            int tercero = Convert.ToInt32(Entrada.Mid(3, 1));
            // For a cédula the third digit may be 0 to 6.
            if (prov > 0 & prov <= NUMERO_PROVINCIAS & tercero <= 6)
            {
                return Modulo10OK(Entrada, ref Cuerpo, ref Verificador);
            }
        }
        return false;
    }

    private bool CodigoEstablecimientoOK(string Entrada)
    {
        // The characters from the 11th on, the last three of a 13-digit RUC, must not be all zero.
        return Convert.ToInt32(Entrada.Mid(11)) > 0;
    }

    public bool VerificarRUCPersonaNatural(string Entrada, ref string Cuerpo, ref string Verificador)
    {
        if (Entrada.IsNumeric() & Entrada.Len() == mLongitudCuerpo + 4)
        {
            int prov = Convert.ToInt32(Entrada.Left(2));
            int tercero = Convert.ToInt32(Entrada.Mid(3, 1));
            // A natural person's RUC is checked like a cédula: its first 10 digits, with the third
            // digit below 6, go through Modulo10OK. A non-zero establishment number must follow
            // them.
            if (prov > 0 & prov <= NUMERO_PROVINCIAS & tercero < 6 && CodigoEstablecimientoOK(Entrada))
            {
                return Modulo10OK(Entrada.Left(10), ref Cuerpo, ref Verificador);
            }
        }
        return false;
    }

    private bool Modulo11OK(string Entrada, bool Privada, ref string Cuerpo, ref string Verificador)
    {
        int suma, verificador, i;
        int proceso, longitud;
        int[] pesos;
        // Private companies weigh nine digits and read the check digit at the 10th character.
        // Public entities weigh eight and read it at the 9th, which is why their callers pass
        // Left(10) and Left(9).
        if (Privada)
        {
            longitud = 8;
            pesos = new int[longitud + 1];
            pesos[0] = 4;
            pesos[1] = 3;
            pesos[2] = 2;
            pesos[3] = 7;
            pesos[4] = 6;
            pesos[5] = 5;
            pesos[6] = 4;
            pesos[7] = 3;
            pesos[8] = 2;
        }
        else
        {
            longitud = 7;
            pesos = new int[longitud + 1];
            pesos[0] = 3;
            pesos[1] = 2;
            pesos[2] = 7;
            pesos[3] = 6;
            pesos[4] = 5;
            pesos[5] = 4;
            pesos[6] = 3;
            pesos[7] = 2;
        }

        verificador = Convert.ToInt32(Entrada.Right(1));

        suma = 0;
        for (i = 0; i <= longitud; i++)
        {
            proceso = Convert.ToInt32(Entrada.Mid(i + 1, 1));
            proceso *= pesos[i];
            suma += proceso;
        }

        int integroRuc = suma % 11;
        // The check digit is 11 minus the remainder, or 0 when the remainder is 0. A remainder of
        // 1 yields 10, which no single digit equals, so such numbers are rejected. Example
        // (private): 179123456 weighs to 120, remainder 10, digit 1, so 1791234561001 passes.
        if (integroRuc != 0)
        {
            integroRuc = 11 - integroRuc;
        }

        bool ok = verificador == integroRuc;
        if (ok)
        {
            Verificador = integroRuc.ToString() ?? "";
            Cuerpo = Entrada.Left(longitud + 1);
        }
        return ok;
    }

    public bool VerificarRUCSociedadPrivada(string Entrada, ref string Cuerpo, ref string Verificador)
    {
        if (Entrada.IsNumeric() & Entrada.Len() == mLongitudCuerpo + 4)
        {
            int prov = Convert.ToInt32(Entrada.Left(2));
            int tercero = Convert.ToInt32(Entrada.Mid(3, 1));
            // Third digit 9 marks a private company.
            if (prov > 0 & prov <= NUMERO_PROVINCIAS & tercero == 9 && CodigoEstablecimientoOK(Entrada))
            {
                return Modulo11OK(Entrada.Left(10), true, ref Cuerpo, ref Verificador);
            }
        }
        return false;
    }

    public bool VerificarRUCSociedadPublica(string Entrada, ref string Cuerpo, ref string Verificador)
    {
        if (Entrada.IsNumeric() & Entrada.Len() == mLongitudCuerpo + 4)
        {
            int prov = Convert.ToInt32(Entrada.Left(2));
            int tercero = Convert.ToInt32(Entrada.Mid(3, 1));
            // Third digit 6 marks a public entity; this check runs only after the private one
            // fails.
            if (prov > 0 & prov <= NUMERO_PROVINCIAS & tercero == 6 && CodigoEstablecimientoOK(Entrada))
            {
                return Modulo11OK(Entrada.Left(9), false, ref Cuerpo, ref Verificador);
            }
        }
        return false;
    }
}
