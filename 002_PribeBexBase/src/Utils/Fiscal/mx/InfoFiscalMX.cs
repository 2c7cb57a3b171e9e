/*
 * Recognises a Mexican RFC. ReconocerRIF folds accents and cleans the text, then peels the value
 * from the right: first the check digit when the length fits, then the two-character homoclave,
 * leaving the name-and-date body in Cuerpo. EsEmpresa decides throughout whether the shorter
 * company layout (3 letters then digits) or the person layout (4 letters) applies. With all three
 * parts present, VerificarRIF recomputes the check digit through RFCDigitoVerificador; failing
 * that, a body of full length still sets EsCedula.
 */
using PribeBex.Base.Res;
using PribeBex.Base.Utils.Texto;
using System;

namespace PribeBex.Base.Utils.Fiscal.mx;

public class InfoFiscalMX : InfoFiscal
{
    /// <summary>
    /// Set on each recognition by ExtraerHomoClave.
    /// </summary>
    private string _homoClave;
    private string _verificacion;

    public InfoFiscalMX()
    {
        EtiquetaIdentificacion = Res.Texto.EtiquetaIdentificacionFiscalMX;
    }

    public override string CodigoArea => "52";
    public override string EtiquetaInfoFiscal => "RFC";

    public override string ValorSalida
    {
        get
        {
            if (EsValido)
            {
                // Rebuilds the cleaned RFC from its three parts.
                return $"{Cuerpo}{_homoClave}{_verificacion}";
            }
            return string.Empty;
        }
    }

    public override string ValorCodigoSalida => ValorSalida;

    public override string Pais => Tipos.Paises.Mexico;

    public override void ReconocerRIF(string Valor)
    {
        // Accents, in either case, are folded before cleaning, because the cleaner keeps only A-Z,
        // 0-9, '&' and 'Ñ' and would otherwise flag an accented letter as an error.
        Valor = RFCFiltraAcentos(Valor);
        LimpiarCampos();
        LimpiarRif(ref Valor);
        ExtraerVerificacion(ref Valor);
        ExtraerHomoClave(ref Valor);
        Cuerpo = Valor;
        FormatearCuerpo();

        if (!string.IsNullOrWhiteSpace(Cuerpo) && !string.IsNullOrWhiteSpace(_verificacion) && !string.IsNullOrWhiteSpace(_homoClave))
        {
            string Verificador = "";
            EsRIF = VerificarRIF(ref Verificador);
        }

        int numeroDigitos;
        // Valor now holds only the body, which still starts with the letters and date that
        // EsEmpresa looks at.
        if (EsEmpresa(Valor))
        {
            numeroDigitos = 9;
            TipoPersona = Utils.Fiscal.TipoPersona.Juridica;
        }
        else
        {
            numeroDigitos = 10;
            TipoPersona = Utils.Fiscal.TipoPersona.Natural;
        }
        if (!EsRIF)
        {
            // The body is cut to at most 9 or 10 characters, so this holds only when it reached
            // that full length.
            EsCedula = Valor.Len() >= numeroDigitos;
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
        T = (T ?? "").ToUpperInvariant().Trim();

        int i, len = T.Length;
        for (i = 1; i <= len; i++)
        {
            string c = T.Mid(i, 1);
            int dat = c.Asc();

            // Only ASCII digits, upper-case letters, '&' and 'Ñ' are kept; hyphens are dropped
            // silently and anything else sets the cleaning-error flag without stopping the loop.
            if ((48 <= dat && dat <= 57) || (65 <= dat && dat <= 90) || dat == '&' || dat == 'Ñ')
            {
                limpio += c;
            }
            else if (dat != '-')
            {
                mErrorLimpiando = true;
            }
        }
        T = limpio;
    }

    private static bool PalabraEsSoloLetras(string Palabra)
    {
        Palabra = Palabra ?? "";
        int j, codigoCaracter, len = Palabra.Length;
        for (j = 1; j <= len; j++)
        {
            codigoCaracter = Palabra.Mid(j, 1).ToLowerInvariant().Asc();
            // A company name may also give '&' or 'ñ'.
            if ((codigoCaracter < 97 || codigoCaracter > 122) && codigoCaracter != '&' && codigoCaracter != 'ñ')
            {
                return false;
            }
        }
        return true;
    }

    private static bool EsEmpresa(string T)
    {
        int codigoCaracter;
        bool res = false;
        T = T ?? "";
        if (T.Length > 4)
        {
            // Mid is 1-based here. The 4th character is a digit for a company (3 letters, then the
            // date) and a letter for a person.
            codigoCaracter = T.Mid(4, 1).Asc();
            res = codigoCaracter >= 48 & codigoCaracter <= 57;
            if (res)
            {
                res = PalabraEsSoloLetras(T.Left(3).ToLowerInvariant());
            }
        }
        return res;
    }

    private void ExtraerVerificacion(ref string T)
    {
        _verificacion = "";
        // A full company RFC has 12 characters and a person's 13. Any other length leaves no check
        // digit, so the check in ReconocerRIF is skipped.
        int l = (EsEmpresa(T)) ? 12 : 13;
        if (T.Len() == l)
        {
            _verificacion = T.Right(1);
            T = T.Left(l - 1);
        }
    }

    private void ExtraerHomoClave(ref string T)
    {
        if (EsEmpresa(T))
        {
            // Once the check digit is gone, the company form has 11 characters: a 9-character
            // body, then the homoclave at 10 and 11. A person's has a 10-character body and the
            // homoclave at 11 and 12.
            _homoClave = T.Mid(10, 2);
            T = T.Left(9);
        }
        else
        {
            _homoClave = T.Mid(11, 2);
            T = T.Left(10);
        }
    }

    private void FormatearCuerpo()
    {
    }

    private bool VerificarRIF(ref string Verificador)
    {
        if (!string.IsNullOrWhiteSpace(Cuerpo) && !string.IsNullOrWhiteSpace(_homoClave) && !string.IsNullOrWhiteSpace(_verificacion))
        {
            Verificador = RFCDigitoVerificador(CuerpoSinDigitoVerificador());
            return (string.Compare(Verificador, _verificacion, true) == 0);
        }
        return false;
    }

    private string RFCFiltraAcentos(string strTexto)
    {
        // Lower-casing first lets one replacement per vowel cover both cases.
        strTexto = strTexto?.ToLowerInvariant();
        strTexto = Texto.Extensiones.Replace(strTexto, "á", "a");
        strTexto = Texto.Extensiones.Replace(strTexto, "é", "e");
        strTexto = Texto.Extensiones.Replace(strTexto, "í", "i");
        strTexto = Texto.Extensiones.Replace(strTexto, "ó", "o");
        strTexto = Texto.Extensiones.Replace(strTexto, "ú", "u");
        return strTexto.UCase();
    }

    private string CuerpoSinDigitoVerificador()
    {
        string computado = null;
        if (EsEmpresa(Cuerpo))
        {
            // A company body gets a leading space, so both forms are 12 characters long and share
            // the weights 13 down to 2.
            computado = $" {Cuerpo}{_homoClave}";
        }
        else
        {
            computado = Cuerpo + _homoClave;
        }
        return computado;
    }

    private string RFCDigitoVerificador(string strRFC)
    {
        int j, iTermino;
        string RazonR = "";
        string caracter;
        string dvr;
        int suma = 0;

        strRFC = strRFC ?? "";
        int len = strRFC.Length;
        for (j = 1; j <= len; j++)
        {
            caracter = strRFC.Mid(j, 1);
            // The padding space maps to '*', giving it the value 37; 'Ñ' follows with 38.
            caracter = (caracter ?? "") == " " ? "*" : caracter;
            // Position in the table counted from zero: digits are 0-9, A-N are 10-23, '&' is 24
            // and O-Z are 25-36.
            iTermino = "0123456789ABCDEFGHIJKLMN&OPQRSTUVWXYZ*Ñ".InStr(caracter) - 1;
            // Weights run 13, 12, … down to 2 over a 12-character input.
            suma += iTermino * (14 - j);
            RazonR += $"{iTermino:00}";
        }
        if (suma % 11 == 0)
        {
            dvr = "0";
        }
        else
        {
            int diferencia = 11 - suma % 11;
            // A difference of 10 is written as 'A'. Example: ' ABC680524P7' weighs to 1108, and
            // 1108 % 11 = 8, so the check digit is 3.
            if (diferencia > 9)
            {
                dvr = "A";
            }
            else
            {
                dvr = Convert.ToString(diferencia);
            }
        }
        return dvr;
    }
}
