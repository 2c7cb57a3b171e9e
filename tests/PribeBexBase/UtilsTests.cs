/*
 * Checks the standalone helpers with fixed inputs and exact expected outputs. They cover
 * encryption, checksums, amount rounding, parsing and wording, tax, date ranges, rest days, fiscal
 * identifiers, MEID and ESN serials, e-mail extraction, async all-of checks and list totals.
 */
using System.Text;
using PribeBex.Base.Tipos;
using PribeBex.Base.Tipos.Dinero;
using PribeBex.Base.Tipos.Impuestos.Nacionales.Iva;
using PribeBex.Base.Tipos.Listas;
using PribeBex.Base.Tipos.Semanas;
using PribeBex.Base.Utils;
using PribeBex.Base.Utils.Cifrado;
using PribeBex.Base.Utils.Fiscal;
using PribeBex.Base.Utils.Imei;
using PribeBex.Base.Utils.Texto;
using Xunit;

namespace Tests.PribeBexBase;

public class UtilsTests
{
    [Fact]
    public void CifradoYSumas()
    {
        var cifrado = Encriptor.Encrypt("Clave secreta ñ");
        Assert.NotEqual("Clave secreta ñ", cifrado);
        Assert.Equal("Clave secreta ñ", Encriptor.Decrypt(cifrado));
        // Fixed checksums for fixed ASCII inputs. MD5 is returned as uppercase hex.
        Assert.Equal(0xCBF43926u, Crc32.ComputeChecksum(Encoding.ASCII.GetBytes("123456789")));
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", new MD5().Encrypt("abc"));
    }

    [Fact]
    public void Montos()
    {
        // Amounts keep four decimals: 1.23456 rounds to 1.2346.
        Assert.Equal(1.2346m, 1.23456m.AsegurarMontoCurrency());
        Assert.Equal((1250, 2), 12.5m.ConvertirAEnteroYDecimalesCurrency());
        // Amounts are scaled by 100 and the scale is returned as well. 21474836.48 becomes
        // 2147483648, one more than int.MaxValue, so the integer part must be a long.
        Assert.Equal((2147483648L, 2), 21474836.48m.ConvertirAEnteroYDecimalesCurrency());
        // 2.345 rounded to one decimal is 2.3, so adding 0.2 gives 2.5.
        Assert.Equal(2.5m, 2.345m.RedondearBancario(1) + 0.2m);
        Assert.True("1.234,56".TryParseDecimalComa(out var valor));
        Assert.Equal(1234.56m, valor);
        Assert.Equal(5m, (-5m).AsegurarPositivo());
    }

    [Fact]
    public void MontoEnLetrasYTituloDeMoneda()
    {
        Assert.Equal("CIENTO VEINTITRES CON 45/100", 123.45m.Enletras());
        // Negative amounts get MENOS in front, and cents appear as two digits over 100.
        Assert.Equal("MENOS CINCO CON 50/100", (-5.5m).Enletras());
        Assert.Equal("UNO CON 00/100 DOLAR (USD$ 1.00)", MonedaBase.GetMoneda("USD").TituloParaDocumentos(1));
    }

    [Fact]
    public void IvaSeAgregaYSeQuita()
    {
        var iva = new AlicuotaIva { TipoTarifa = TipoTarifaImpuesto.Porcentual, Alicuota = 0.16m };
        var fijo = new AlicuotaIva { TipoTarifa = TipoTarifaImpuesto.ValorNominalPorUnidad, ValorNominal = 0.30m };
        // 16% of 100 is 16, plus the fixed 0.30 for one unit, gives 116.30. QuitarImpuesto
        // reverses it: (116.30 − 0.30) / 1.16 = 100. With the first argument true, only the fixed
        // part is added.
        Assert.Equal(116.30m, iva.MasImpuesto(false, 100, 1, fijo, null));
        Assert.Equal(100m, iva.QuitarImpuesto(false, 116.30m, 1, fijo, null));
        Assert.Equal(100.30m, iva.MasImpuesto(true, 100, 1, fijo, null));
    }

    [Fact]
    public void Fechas_SaludoLapsoYPascua()
    {
        Assert.Equal("Buenos días", Fechas.Saludo(new DateTime(2024, 1, 1, 9, 0, 0)));
        Assert.Equal("hace 3 días", Fechas.FechaTextoHaceTiempo(new DateTime(2024, 1, 1), new DateTime(2024, 1, 4)));
        Assert.Equal(new DateTime(2024, 3, 31), Fechas.GetEasterDate(2024));
    }

    [Fact]
    public void RangosDeFechas()
    {
        var quincena = new RangoFechas(new DateTime(2024, 2, 10), Quincena.SegundaQuincena);
        // The second half of February 2024 runs from the 16th to the 29th, since 2024 is a leap
        // year.
        Assert.Equal(new DateTime(2024, 2, 16), quincena.Desde);
        Assert.Equal(new DateTime(2024, 2, 29), quincena.Hasta);
        Assert.Equal("Segunda quincena de 02/2024", quincena.DescripcionPeriodo);
        var mes = new RangoFechas(new DateTime(2024, 1, 20));
        // A date on its own gives its whole month. The next range ends on 29 February and the
        // previous one starts on 1 December.
        Assert.Equal(new DateTime(2024, 2, 29), mes.SiguienteRango().Hasta);
        Assert.Equal(new DateTime(2023, 12, 1), mes.RangoAnterior().Desde);
        var anterior = RangoFechas.GetRangoFechasSegunIntervaloConNombre(new DateTime(2024, 3, 15), "mes", -1, false);
        // "mes" with -1 steps back one full month from mid-March.
        Assert.Equal((new DateTime(2024, 2, 1), new DateTime(2024, 2, 29)), (anterior.Desde, anterior.Hasta));
    }

    [Fact]
    public void DiasDeDescansoPorSemana()
    {
        // With Fijo false, the Monday set for one week of the year does not carry over to the
        // following week.
        var descansos = new DiasDescansoSeleccionadosSemanaAnno { Fijo = false };
        var lunes = new DateTime(2024, 1, 15);
        descansos.EstablecerValor(Fechas.SemanaLunesDelAnno(lunes), DayOfWeek.Monday);
        Assert.True(descansos.FechaEsDescanso(lunes));
        Assert.False(descansos.FechaEsDescanso(lunes.AddDays(7)));
    }

    [Theory]
    [InlineData("ve", "J-12345678-4")]
    [InlineData("ec", "1710034065")]
    [InlineData("ec", "1710034065001")]
    [InlineData("co", "800197268-4")]
    [InlineData("mx", "GODE561231GR8")]
    [InlineData("pa", "8-123-456")]
    [InlineData("pe", "20100000009")]
    [InlineData("do", "101010632")]
    [InlineData("do", "00113918205")]
    public void IdentificacionesFiscalesValidas(string pais, string id)
    {
        // Ecuador is checked with 10 digits and with three more, and "do" with 9 and with 11
        // digits.
        Assert.NotNull(InfoFiscal.ObtenerInfoFiscalPaisID(id, pais));
    }

    [Fact]
    public void IdentificacionesFiscalesInvalidasYDeteccion()
    {
        // Changing only the last digit makes the "ve" identifier unrecognized.
        Assert.Null(InfoFiscal.ObtenerInfoFiscalPaisID("J-12345678-5", "ve"));
        Assert.True(InfoFiscal.ObtenerInfoFiscalPaisID("GODE561231GR8", "mx").EsRIF);
        // For "mx", a wrong last character still returns an object with EsRIF false, whereas "ve"
        // and "do" return null.
        Assert.False(InfoFiscal.ObtenerInfoFiscalPaisID("GODE561231GR9", "mx").EsRIF);
        Assert.All(["P&G851107GS9", "MUÑO800101AB3"], rfc => Assert.True(InfoFiscal.ObtenerInfoFiscalPaisID(rfc, "mx")?.EsRIF));
        Assert.Null(InfoFiscal.ObtenerInfoFiscalPaisID("00113918206", "do"));
        Assert.Null(InfoFiscal.ObtenerInfoFiscalPaisID("123456789", "ve"));
        // An unrecognized "co" value still returns an object, with an empty output code.
        Assert.Empty(InfoFiscal.ObtenerInfoFiscalPaisID("00000", "co").ValorCodigoSalida);
        var panama = InfoFiscal.ObtenerInfoFiscalPais("pa");
        Assert.True(panama.ValorReconocidoOK("8-123-456"));
        Assert.False(panama.ValorReconocidoOK("8-123"));
        Assert.False(panama.EsCedula);
        // With no country given, the form of the identifier alone selects "ve" and its
        // denomination.
        var rif = InfoFiscal.ObtenerInfoFiscalDesdeID("J123456784");
        Assert.Equal("ve", rif.Pais.ToLowerInvariant());
        Assert.Equal("Persona jurídica, contribuyente.", rif.Denominacion);
    }

    [Fact]
    public void MeidYEsn()
    {
        var tipo = TipoMEID.Invalido;
        var hex = false;
        Assert.True(Meid.SerialEsMEID("A0000000002329", ref tipo, ref hex));
        Assert.Equal((TipoMEID.MEID_HEX, true), (tipo, hex));
        Assert.Equal("268435456000009001", Meid.ASerialCDMADec("A0000000002329"));
        // The result matches converting the first two hex digits and the last six separately: 0x80
        // is 128, and 0x12D687 is 1234567 padded to eight digits. ASerialCDMAHex reverses the
        // conversion.
        Assert.Equal("12801234567", Meid.ASerialCDMADec("8012D687"));
        Assert.Equal("8012D687", Meid.ASerialCDMAHex("12801234567"));
        Assert.False(Meid.SerialEsMEID("A0000000002328X", ref tipo, ref hex));
    }

    [Fact]
    public void CorreosEnUnTexto()
    {
        Assert.Equal(["ana@ejemplo.example", "luis.p@otro.example"],
            Validacion.ListadoEmails("Escribir a Ana@Ejemplo.example, luis.p@otro.example o ana@ejemplo.example"));
    }

    [Fact]
    public async Task IteracionesAsincronas()
    {
        var vistos = new List<int>();
        Assert.False(await new[] { 1, 2, 3 }.TrueForAllAsync(async n => { vistos.Add(n); await Task.Yield(); return n < 2; }));
        // The check stops at the first false: 2 fails, so 3 is never visited.
        Assert.Equal([1, 2], vistos);
        // With at most four running at once all twenty pass. Without a limit, 7 makes the whole
        // check false.
        Assert.True(await Enumerable.Range(0, 20).TrueForAllParallelAsync(async n => { await Task.Delay(1); return n >= 0; }, 4));
        Assert.False(await Enumerable.Range(0, 20).TrueForAllParallelAsync(n => Task.FromResult(n != 7)));
    }

    [Fact]
    public async Task ListasObservablesYTotalizador()
    {
        var lista = new SmartObservable<int> { 1, 2, 3, 4 };
        lista.EstablecerLista([5, 6, 7], n => n != 6);
        Assert.Equal([5, 7], lista);

        var totalizador = new TotalizadorLista<decimal>(m => m);
        var montos = totalizador.NuevaColeccion<decimal>();
        montos.Add(1);
        montos.Add(2);
        montos.Add(3.5m);
        // The total follows Add and Remove on the collection it created: 1 + 2 + 3.5 = 6.5, then
        // 4.5 once 2 is removed.
        Assert.Equal(6.5m, totalizador.Total);
        montos.Remove(2);
        Assert.Equal(4.5m, totalizador.Total);

        totalizador.Total = 0;
        // After the total is forced to 0, Refrescar recomputes it from the given items. WaitAsync
        // turns a hang into a failure after five seconds.
        await totalizador.Refrescar([1, 2, 3.5m]).WaitAsync(TimeSpan.FromSeconds(5));
        Assert.Equal(6.5m, totalizador.Total);
    }
}
