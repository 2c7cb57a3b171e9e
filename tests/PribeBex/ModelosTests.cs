/*
 * Builds small currency, total, date-range and keyed models and compares their formatted text,
 * dates and equality; the expected strings assume the invariant culture fixed for the test
 * assembly.
 */
using PribeBex.Prime.Models;
using Xunit;

namespace Tests.PribeBex;

public class ModelosTests
{
    [Fact]
    public void MonedasConTituloYFormato()
    {
        var usd = MonedaModel.GetMonedaModel("usd");
        Assert.Equal("Dólar estadounidense", usd.Nombre);
        Assert.Equal(11, MonedaModel.ListaMonedas().Count(m => !string.IsNullOrEmpty(m.Nombre)));
        // 1234.5 is expected with code, symbol, a thousands separator and two decimals, while BTC
        // keeps eight decimals.
        Assert.Equal("USD $ 1,234.50", usd.MontoFormateado(1234.5m, true));
        Assert.Equal("BTC 0.12345678", MonedaModel.GetMonedaModel("BTC").MontoFormateado(0.12345678m, true));
        Assert.Equal(0.01m, usd.StepMonto);
        Assert.Null(usd.MontoFormateado(null, false));
    }

    [Fact]
    public void TotalesAgrupadosPorMoneda()
    {
        var totales = new TotalesPorMonedaModel
        {
            Titulo = "Total",
            Conceptos = [new() { CodigoMoneda = "USD", Monto = 10 }, new() { CodigoMoneda = "VES", Monto = 5 }, new() { CodigoMoneda = "USD", Monto = 2.5m }]
        };
        var porMoneda = TotalesPorMonedaModel.ConceptosPorMoneda(totales);
        // The two USD amounts merge into one entry, 10 + 2.5 = 12.50, listed before VES; with two
        // currencies, MonedaUnica stays null.
        Assert.Equal(["[USD] Total USD 12.50", "[VES] Total VES 5.00"], porMoneda.Select(c => c.ToString()));
        Assert.Null(totales.MonedaUnica);
        Assert.Equal("USD $ 3.00", new MontoMonedaModel(3, "USD").ToString());
        // An unknown code such as XXX prints only the number, with no code or symbol.
        Assert.Equal("3.00", new MontoMonedaModel(3, "XXX").ToString());
    }

    [Fact]
    public void RangoDeUnMes()
    {
        // 14 Feb 2024 at 10:00 gives the whole leap-year month from 1 to 29 Feb, and HastaMas1 is
        // the following day, 1 Mar.
        var r = new RangoFechasModel(new DateTime(2024, 2, 14, 10, 0, 0));
        Assert.Equal(new DateTime(2024, 2, 1), r.Desde);
        Assert.Equal(new DateTime(2024, 2, 29), r.Hasta);
        Assert.Equal(new DateTime(2024, 3, 1), r.HastaMas1);
    }

    [Fact]
    public void ModelosConClave()
    {
        Assert.Equal("A: Uno", new ModelBaseNombre("A", "Uno").ToString());
        // Equality goes by code alone, since the names Uno and Otro differ, and codes a and A are
        // unequal.
        Assert.Equal(new ModelBaseNombre("A", "Uno"), new ModelBaseNombre("A", "Otro"));
        Assert.NotEqual(new ModelBaseNombre("a", null), new ModelBaseNombre("A", null));
        Assert.False(new ModelBase().CodigoValido);
        // With a null first argument the action is not active, and Por prints as "code: name".
        var accion = new AccionUsuarioModel(null, "u1", "Ana");
        Assert.False(accion.Activo);
        Assert.Equal("u1: Ana", accion.Por.ToString());
    }
}
