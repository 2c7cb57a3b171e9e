/*
 * Parses Panamanian RUC identifiers. EstructuraRUC splits the text on dashes and assigns the parts
 * from the right: asiento, folio, then a letter, roll or province. It then decides validity and
 * builds a normalized string. InfoFiscalPA wraps it, mapping a natural person to EsCedula and a
 * legal person to EsRIF.
 */
using PribeBex.Base.Tipos;
using PribeBex.Base.Utils.Texto;

namespace PribeBex.Base.Utils.Fiscal.pa;

public class InfoFiscalPA : InfoFiscal
{

    private EstructuraRUC _ruc;

    #region sobrecargas

    public override string EtiquetaInfoFiscal => "RUC";

    public override string ValorCodigoSalida => ValorSalida;

    public override string CodigoArea => "507";

    /// <summary>
    /// Returns null rather than an empty string when the last parse failed.
    /// </summary>
    public override string ValorSalida => (_ruc is { Valido: true }) ? _ruc.ToString() : null;

    public override string Pais => Paises.Panama;

    /// <summary>
    /// The flags are reset first, so an invalid ID keeps nothing from a previous valid call.
    /// </summary>
    public override void ReconocerRIF(string Valor)
    {
        TipoPersona = TipoPersona.Natural;
        EsCedula = EsRIF = false;
        _ruc = new EstructuraRUC(Valor);

        if (_ruc.Valido)
        {
            // Personeria is set only for a valid structure, so reading .Value is confined to this
            // branch.
            TipoPersona = _ruc.Personeria.Value;
            EsCedula = _ruc.Personeria.Value == TipoPersona.Natural;
            EsRIF = _ruc.Personeria.Value == TipoPersona.Juridica;
            TipoContribuyente = EsRIF ? TipoContribuyente.Contribuyente : TipoContribuyente.NoContribuyente;
        }

    }

    #endregion
}

public class EstructuraRUC
{
    private List<string> _ListaLetras;
    private readonly int? _Provincia;
    private readonly string? _valorTexto;

    public EstructuraRUC(string Entrada)
    {
        if (string.IsNullOrWhiteSpace(Entrada))
        {
            Valido = false;
            return;
        }

        // Doubled dashes are collapsed so that empty segments do not shift the right-to-left
        // positions.
        Entrada = Entrada.Trim().ToUpper();

        while (Entrada.Contains("--"))
            Entrada = Entrada.Replace("--", "-");


        var valores = new List<string>(Entrada.Split("-".ToCharArray()));
        // Reversed so that index 0 is always the last segment, whatever the count. With fewer than
        // three segments letra_o_rollo stays null and Valido keeps its default of false.
        valores.Reverse();

        if (valores.Count > 0)
            Asiento = valores[0];
        if (valores.Count > 1)
            Folio = valores[1];

        string letra_o_rollo = null;
        if (valores.Count > 2)
            letra_o_rollo = valores[2];

        if (!string.IsNullOrWhiteSpace(letra_o_rollo))
        {
            if (valores.Count > 3 && valores[3].IsNumeric())
                _Provincia = Convert.ToInt32(valores[3]);

            var n_provincia = -1;

            // Example: "8-NT-123-456" gives Asiento 456, Folio 123 and province 8 from the fourth
            // segment; because a province is known, NT is taken as the letter. In "155-1234-5678"
            // there is no fourth segment and 155 is outside 1 to 13, so it becomes the roll.
            if (Provincia.HasValue)
                Letra = letra_o_rollo;
            else if (int.TryParse(letra_o_rollo, out n_provincia) && n_provincia >= 1 && n_provincia <= 13)
                _Provincia = n_provincia;
            else if (letra_o_rollo.IsNumeric())
                Rollo = letra_o_rollo;
            else
                Letra = letra_o_rollo;

            Valido = !string.IsNullOrWhiteSpace(Asiento) && !string.IsNullOrWhiteSpace(Folio) && (string.IsNullOrWhiteSpace(Letra) ? !string.IsNullOrWhiteSpace(Rollo) | Provincia.HasValue : ListaLetras.Contains(Letra));

            if (Valido)
            {
                // A roll marks a legal person; a letter or province alone marks a natural one.
                Personeria = string.IsNullOrWhiteSpace(Rollo)
                    ? TipoPersona.Natural
                    : TipoPersona.Juridica;


                // A missing province or letter leaves an empty slot. For example, "155-1234-5678"
                // first becomes "-155-1234-5678", the loop finds nothing to collapse, and the
                // leading dash is then cut off.
                _valorTexto = $"{_Provincia}-{ValorLetraRollo}-{Folio}-{Asiento}";

                while (_valorTexto.Contains("--"))
                    _valorTexto = _valorTexto.Replace("--", "-");


                if (Convert.ToString(_valorTexto.First()) == "-")
                    _valorTexto = _valorTexto.Mid(2);
            }
        }
    }

    public List<string> ListaLetras
    {
        get
        {
            _ListaLetras ??= [
                    "E",
                    "N",
                    "PE",
                    "AV",
                    "NT",
                    "PI",
                    "SB"
                ];


            return _ListaLetras;
        }
    }

    public TipoPersona? Personeria { get; }
    public int? Provincia => _Provincia;
    public string Letra { get; }
    public string Rollo { get; }

    public string Folio { get; }
    public string Asiento { get; }

    public bool Valido { get; }

    private string ValorLetraRollo => string.IsNullOrWhiteSpace(Letra) ? Rollo : Letra;

    public override string ToString() => _valorTexto;
}
