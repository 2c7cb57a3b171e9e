/*
 * Defines the common base for per-country tax-ID checkers and the factories that pick one. A
 * subclass's ReconocerRIF parses an ID and sets EsRIF, EsCedula, TipoPersona, Cuerpo and the
 * syntax flag. The other public properties here are computed from those fields on each read, so an
 * instance describes only the last ID it was given. Callers use ValorReconocidoOK or the static
 * factories; the factories create a fresh subclass for a country and return it only when that
 * checker accepts the ID.
 */
using PribeBex.Base.Utils.Fiscal.co;
using PribeBex.Base.Utils.Fiscal.@do;
using PribeBex.Base.Utils.Fiscal.ec;
using PribeBex.Base.Utils.Fiscal.mx;
using PribeBex.Base.Utils.Fiscal.pa;
using PribeBex.Base.Utils.Fiscal.pe;
using PribeBex.Base.Utils.Fiscal.ve;

namespace PribeBex.Base.Utils.Fiscal;

public abstract class InfoFiscal
{
    private bool _esRIF;
    /// <summary>
    /// Subclasses set this while cleaning input, when they drop or reject a character. A value with
    /// this flag set is not a valid code even if its checksum passed.
    /// </summary>
    protected bool mErrorLimpiando;
        
    public abstract string CodigoArea { get; }
    public abstract string ValorCodigoSalida { get; }
    public abstract string ValorSalida { get; }
    public abstract string EtiquetaInfoFiscal { get; }
    public abstract string Pais { get; }
        

    public abstract void ReconocerRIF (string Valor);
    public List<string> Responsabilidades { get; protected set; }

    public bool HuboErrorDeSintaxis => mErrorLimpiando;

    public string Cuerpo { get; protected set; }

    public bool EsCodigoValido => (EsValido && !mErrorLimpiando);

    public string EtiquetaValor => EsRIF ? EtiquetaIdentificacion + @" " + ValorSalida : ValorSalida;

    public string MensajeRIFInvalido => Res.Texto.MensajeRIFInvalido;

    public TipoPersona TipoPersona { get; protected set; }
    public TipoContribuyente TipoContribuyente { get; protected set; }

    public string DenominacionPersona
    {
        get
        {
            if (TipoPersona == TipoPersona.Juridica)
                return Res.Texto.DenominacionPersonaJuridica;
            else
                return Res.Texto.DenominacionPersonaNatural;
        }
    }

    public string Denominacion => EsValido ? $"{DenominacionPersona}, {DenominacionContribuyente}." : Res.Texto.DenominacionNoValido;

    public bool EsValido => EsCedula | EsRIF;

    public bool EsRIF
    {
        get { return _esRIF; }
        // Setting EsRIF also sets TipoContribuyente, so a subclass that wants a different
        // contributor type must assign it after this setter runs.
        protected set
        {
            _esRIF = value;
            TipoContribuyente = _esRIF ? TipoContribuyente.Contribuyente : TipoContribuyente.NoContribuyente;
        }
    }


    public bool EsCedula { get; protected set; }

    public string DenominacionContribuyente => TipoContribuyente == TipoContribuyente.Contribuyente ? Res.Texto.DenominacionContribuyente : Res.Texto.DenominacionNoContribuyente;

    public string EtiquetaIdentificacion { get; protected set; } = Res.Texto.EtiquetaIdentificacionFiscalDefecto;

    public virtual string SiglasIVA => "IVA";

    /// <summary>
    /// Runs recognition on this same instance, which overwrites whatever a previous call left. It
    /// then requires both a recognized form and a clean parse.
    /// </summary>
    public bool ValorReconocidoOK(string Id)
    {
        ReconocerRIF(Id);
        return EsValido && !HuboErrorDeSintaxis;
    }

    /// <summary>
    /// The code is trimmed and lower-cased, so " VE " gives a Venezuelan checker; an unknown code
    /// yields null.
    /// </summary>
    public static InfoFiscal? ObtenerInfoFiscalPais(string pais = "ve") => pais.ToLower().Trim() switch
    {
        "co" => new InfoFiscalCO(),
        "ve" => new InfoFiscalVE(),
        "do" => new InfoFiscalDO(),
        "mx" => new InfoFiscalMX(),
        "pa" => new InfoFiscalPA(),
        "pe" => new InfoFiscalPE(),
        "ec" => new InfoFiscalEC(),
        _ => null
    };

    public override string ToString() => Denominacion;

    public static InfoFiscal? ObtenerInfoFiscalPaisID(string id, string pais = "ve")
    {
        var infoFiscal = ObtenerInfoFiscalPais(pais);

        if (infoFiscal?.ValorReconocidoOK(id) == true) return infoFiscal;

        return null;
    }

    /// <summary>
    /// Tries the country checkers one after another, each on a new instance, and returns the first
    /// one that accepts the ID. When formats overlap, the earlier country in this sequence wins;
    /// null means none accepted it.
    /// </summary>
    public static InfoFiscal? ObtenerInfoFiscalDesdeID(string id)
    {
        InfoFiscal infoFiscal = new InfoFiscalDO();

        if (infoFiscal.ValorReconocidoOK(id)) return infoFiscal;


        infoFiscal = new InfoFiscalPA();

        if (infoFiscal.ValorReconocidoOK(id)) return infoFiscal;


        infoFiscal = new InfoFiscalCO();

        if (infoFiscal.ValorReconocidoOK(id)) return infoFiscal;


        infoFiscal = new InfoFiscalVE();

        if (infoFiscal.ValorReconocidoOK(id)) return infoFiscal;


        infoFiscal = new InfoFiscalMX();

        if (infoFiscal.ValorReconocidoOK(id)) return infoFiscal;


        infoFiscal = new InfoFiscalEC();

        if (infoFiscal.ValorReconocidoOK(id)) return infoFiscal;

        return null;
    }
}
