/*
 * Validates Venezuelan identifiers made of a type letter, an eight-digit body and, for the tax
 * form, a check digit. ReconocerRIF runs a fixed sequence on shared fields: LimpiarRif strips the
 * text, ExtraerPrefijo splits off the letter, ExtraerVerificacion takes the trailing digit, and
 * FormatearCuerpo pads the body. VerificarRIF then checks a weighted mod-11 sum. An ID that fails
 * the check but has an eight-digit body and a natural-person letter is accepted as a cédula
 * instead.
 */
using PribeBex.Base.Tipos;
using PribeBex.Base.Utils.Texto;

namespace PribeBex.Base.Utils.Fiscal.ve;

public class InfoFiscalVE : InfoFiscal
{
    #region private

    private const int mLongitudCuerpo = 8;
    private string _prefijo;
    private int _prefijoValor;
    private string _verificacion;

    #region constructores

    public InfoFiscalVE() => EtiquetaIdentificacion = Res.Texto.EtiquetaIdentificacionFiscalVE;

    #endregion

    #endregion

    public override string EtiquetaInfoFiscal => "RIF";
    public override string CodigoArea => "58";

    /// <summary>
    /// A RIF shows as J12345678-4 and a cédula as V12345678 with no check digit; ValorCodigoSalida
    /// gives the same without the dash.
    /// </summary>
    public override string ValorSalida
    {
        get
        {
            if (EsValido)
            {
                if (EsRIF)
                    return Prefijo + Cuerpo + "-" + _verificacion;
                return Prefijo + Cuerpo;
            }

            return string.Empty;
        }
    }

    public override string ValorCodigoSalida
    {
        get
        {
            if (EsValido)
                return Prefijo + Cuerpo + _verificacion;
            return string.Empty;
        }
    }

    public string Prefijo
    {
        get => _prefijo;
        private set
        {
            // Every assignment starts from a natural person, and only J, G and C switch to a legal
            // one. _prefijoValor is the first term of the VerificarRIF sum, and 0 there means no
            // usable prefix.
            TipoPersona = TipoPersona.Natural;
            if (string.IsNullOrWhiteSpace(value))
            {
                _prefijoValor = 0;
                _prefijo = string.Empty;
                return;
            }

            value = value.UCase();
            _prefijo = value;
            switch (value)
            {
                case "V":
                    _prefijoValor = 1;
                    break;
                case "E":
                    _prefijoValor = 2;
                    break;
                case "J":
                    TipoPersona = TipoPersona.Juridica;
                    _prefijoValor = 3;
                    break;
                case "P":
                    _prefijoValor = 4;
                    break;
                case "G":
                    TipoPersona = TipoPersona.Juridica;
                    _prefijoValor = 5;
                    break;
                case "C":
                    TipoPersona = TipoPersona.Juridica;
                    _prefijoValor = 5;
                    break;
                default:
                    _prefijoValor = 0;
                    _prefijo = string.Empty;
                    break;
            }
        }
    }

    public override string Pais => Paises.Venezuela;

    public override void ReconocerRIF(string Valor)
    {
        LimpiarCampos();
        LimpiarRif(ref Valor);
        ExtraerPrefijo(Valor);
        ExtraerVerificacion(Valor);
        FormatearCuerpo();
        if (_prefijoValor > 0 && !string.IsNullOrWhiteSpace(Cuerpo) && !string.IsNullOrWhiteSpace(_verificacion))
        {
            var verificador = string.Empty;
            EsRIF = VerificarRIF(Prefijo + Cuerpo + _verificacion, ref verificador);        
        }

        // Example: "V-12.345.678" loses the dashes, flags and drops the dots, and leaves
        // V12345678. With no check digit it cannot be a RIF, but its eight-digit body and V prefix
        // make it a cédula; EsCodigoValido is still false because of the flagged dots.
        if (!EsRIF && Cuerpo.Len() == mLongitudCuerpo && !string.IsNullOrWhiteSpace(Prefijo))
        {
            EsCedula = TipoPersona == TipoPersona.Natural;
        }
        
        
    }

    private void LimpiarCampos()
    {
        Prefijo = string.Empty;
        Cuerpo = string.Empty;
        _verificacion = string.Empty;
        mErrorLimpiando = false;
        EsRIF = false;
        EsCedula = false;
    }

    /// <summary>
    /// Dashes are dropped silently. A type letter is kept only in first position and ignored
    /// elsewhere; any other character is dropped and flags mErrorLimpiando.
    /// </summary>
    private void LimpiarRif(ref string T)
    {
        var limpio = string.Empty;
        T = Extensiones.Trim(T);
        T = T.UCase();
        for (var I = 1; I <= T.Len(); ++I)
        {
            var caracter = T.Mid(I, 1);

            switch (caracter)
            {
                case "-":
                    continue;
                case "V":
                case "E":
                case "J":
                case "P":
                case "G":
                case "C":
                    if (I == 1)
                    {
                        limpio += caracter;
                    }

                    continue;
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
                default:
                    mErrorLimpiando = true;
                    continue;
            }
        }

        T = limpio;
    }

    /// <summary>
    /// Without a type letter, the whole text is the body and V is assumed.
    /// </summary>
    private void ExtraerPrefijo(string T)
    {
        switch (T.Left(1).UCase())
        {
            case "V":
            case "E":
            case "P":
            case "J":
            case "G":
            case "C":
                Prefijo = T.Left(1).UCase();
                Cuerpo = T.Mid(2);
                break;
            default:
                Prefijo = "V";
                Cuerpo = T;
                break;
        }
    }

    private void ExtraerVerificacion(string T)
    {
        _verificacion = "";
        var Longitud = T.Len();
        // Only a cleaned value of exactly ten characters carries a check digit, which is moved
        // from the end of the body into _verificacion.
        if (_prefijoValor > 0 && Longitud != 9 && Longitud == 10)
        {
            _verificacion = T.Right(1);
            Cuerpo = Cuerpo.Left(Cuerpo.Len() - 1);
        }
    }

    private void FormatearCuerpo()
    {
        // Only leading zeros give way to the width; a longer body keeps its digits and is no
        // cédula.
        if (!string.IsNullOrWhiteSpace(Cuerpo))
            Cuerpo = Cuerpo.TrimStart('0').PadLeft(mLongitudCuerpo, '0');
    }

    private int VerificarRIFFactor(int Posicion) =>
        Posicion switch
        {
            0 => 4,
            1 => 3,
            2 => 2,
            3 => 7,
            4 => 6,
            5 => 5,
            6 => 4,
            7 => 3,
            8 => 2,
            _ => 0
        };

    /// <summary>
    /// Example: for "J123456784", J counts 3 x 4 = 12 and body digits 1 to 8 weighted
    /// 3,2,7,6,5,4,3,2 add 138, so the sum is 150. Then 150 % 11 = 7 and 11 - 7 = 4, which matches
    /// the tenth character. Results of 10 or 11 become 0.
    /// </summary>
    private bool VerificarRIF(string entrada, ref string verificador)
    {
        verificador = string.Empty;
        if ((entrada.Len() != 9) & (entrada.Len() != 10))
        {
            return false;
        }

        if (entrada.Len() == 9)
        {
            return false;
        }

        var Cargo = _prefijoValor;
        if (Cargo <= 0)
        {
            return false;
        }

        var suma = Cargo * VerificarRIFFactor(0);
        for (var index = 2; index <= 9; ++index)
        {
            // Asc minus 48 turns an ASCII digit into its value, and anything outside 0 to 9 fails
            // the check.
            var digito = entrada.Mid(index, 1).Asc() - 48;
            if (digito < 0 | digito > 9)
            {
                return false;
            }

            suma += digito * VerificarRIFFactor(index - 1);
        }

        var resto = suma % 11;
        var verificadorComputado = 11 - resto;
        if (verificadorComputado >= 10 | verificadorComputado <= 0)
        {
            verificadorComputado = 0;
        }

        var verificadorEntrada = entrada.Mid(10, 1).Asc() - 48;
        verificador = verificadorComputado.ToString();
        return verificadorEntrada == verificadorComputado;
    }
}
