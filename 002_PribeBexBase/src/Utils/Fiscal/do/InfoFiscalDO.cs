/*
 * Recognises a Dominican RNC or cédula. ReconocerRIF cleans the input to its digits, takes the
 * last digit as the check digit and the rest as the body. It then tries the 8-digit RNC check in
 * VerificarRIF and, if that fails, the check delegated to Luhm.LuhmOK. Either success marks the
 * value as a contributor, and an RNC also sets the person type from its first digit.
 */
using PribeBex.Base.Res;
using PribeBex.Base.Utils.Texto;
using PribeBex.Base.Utils.Validacion;
using System;
using System.Collections.Generic;

namespace PribeBex.Base.Utils.Fiscal.@do;

public class InfoFiscalDO : InfoFiscal
{
    public InfoFiscalDO()
    {
        EtiquetaIdentificacion = Res.Texto.EtiquetaIdentificacionFiscalDO;
    }

    public override string CodigoArea => "1809";
    public override string EtiquetaInfoFiscal => "RNC";
    private string _verificacion;

    public override string ValorSalida
    {
        get
        {
            if (EsValido)
            {
                // Body and check digit are joined with no separator, giving back the cleaned
                // digits.
                return $"{Cuerpo}{_verificacion}";
            }
            return string.Empty;
        }
    }

    public override string ValorCodigoSalida => ValorSalida;

    public override string Pais => Tipos.Paises.RepublicaDominicana;

    public override void ReconocerRIF(string Valor)
    {
        LimpiarCampos();
        LimpiarRif(ref Valor);
        ExtraerVerificacion(ref Valor);
        Cuerpo = Valor;
        // This stays the value unless one of the checks below passes.
        TipoContribuyente = TipoContribuyente.NoContribuyente;

        if (!string.IsNullOrWhiteSpace(Cuerpo) && !string.IsNullOrWhiteSpace(_verificacion))
        {
            string Verificador = "";

            EsRIF = VerificarRIF(ref Verificador);
            if (EsRIF)
            {
                TipoContribuyente = TipoContribuyente.Contribuyente;
                int primerDigito = int.Parse(Convert.ToString(Cuerpo[0]));
                // An RNC starting with 1 or 4 is taken as a company; any other first digit means a
                // natural person.
                if (primerDigito == 1 | primerDigito == 4)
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
                EsCedula = VerificarCedula();
                if (EsCedula)
                {
                    TipoPersona = TipoPersona.Natural;
                    TipoContribuyente = TipoContribuyente.Contribuyente;
                }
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
        // A null value is treated as empty.
        T = (T ?? "").ToUpperInvariant().Trim();

        int i, l = T.Length;
        for (i = 1; i <= l; i++)
        {
            string c = T.Mid(i, 1);
            int dat = c.Asc();

            // ASCII digits 0-9 are kept. Hyphens are dropped silently, and any other character
            // sets mErrorLimpiando without stopping the loop.
            if (48 <= dat && dat <= 57)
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

    private void ExtraerVerificacion(ref string T)
    {
        // The last character becomes the check digit and is cut from T; an empty T stays empty.
        _verificacion = T.Right(1);
        if (T.Length > 0)
        {
            T = T.Left(T.Length - 1);
        }
    }

    private bool VerificarCedula()
    {
        return Luhm.LuhmOK(Cuerpo + _verificacion, 10);
    }

    private bool VerificarRIF(ref string VerificadorObtenido)
    {
        bool verificarResultado = false;
        VerificadorObtenido = string.Empty;

        // Only an 8-digit body is checked; any other length fails without computing a digit.
        if (Cuerpo.Length == 8)
        {
            List<int> pesos = new List<int> { 7, 9, 8, 6, 5, 4, 3, 2 };
            int sumaExtremos = 0;

            for (int I = 0; I <= 7; I++)
            {
                int digito = int.Parse(Convert.ToString(Cuerpo[I]));
                sumaExtremos += digito * pesos[I];
            }

            int m11 = sumaExtremos % 11;
            int verificadorComputado = 0;
            // Remainder 0 maps to 2, 1 maps to 1, and any other remainder to 11 minus it. Example:
            // body 12345678 weighs to 159, and 159 % 11 = 5, so the digit is 6 and 123456786
            // passes.
            if (m11 == 0)
            {
                verificadorComputado = 2;
            }
            else if (m11 == 1)
            {
                verificadorComputado = 1;
            }
            else
            {
                verificadorComputado = 11 - m11;
            }

            VerificadorObtenido = verificadorComputado.ToString();
            verificarResultado = (string.Compare(VerificadorObtenido, _verificacion, true) == 0);
        }
        return verificarResultado;
    }
}
