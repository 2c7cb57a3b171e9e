/*
 * Tests for the shared base models: paging arithmetic, amount validators, the required search
 * term, roles read from claims, the map link and phone parsing. Each test builds a model directly
 * and checks its outputs. Validation tests go through one helper, which returns only the error
 * messages, in order, so the assertions compare exact text.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
using PribeBex.Base.Fichas.ListadosRapidos.Claves;
using PribeBex.Base.Shared;
using PribeBex.Base.Shared.Models;
using PribeBex.Base.Shared.Validadores;
using Xunit;

namespace Tests.PribeBexBaseShared;

public class BaseSharedTests
{
    /// <summary>
    /// One property for each amount validator, so that a single object can trigger any mix of them.
    /// </summary>
    class Pago
    {
        [Display(Name = "Monto")]
        [RequeridoMontoPositivo]
        public decimal Monto { get; set; }

        [RequeridoMontoNoNegativo]
        public decimal Vuelto { get; set; }

        [RequeridoSiTieneMontoPositivo(nameof(Monto), ErrorMessage = "Referencia requerida")]
        public string Referencia { get; set; }
    }

    static List<string> Errores(object o)
    {
        var errores = new List<ValidationResult>();
        // Without validateAllProperties, only RequiredAttribute would run, and the amount
        // validators would never report.
        Validator.TryValidateObject(o, new ValidationContext(o), errores, validateAllProperties: true);
        return errores.Select(e => e.ErrorMessage).ToList();
    }

    [Fact]
    public void PaginadorPorNumeroDePagina()
    {
        // 25 items at 10 per page gives 3 pages, the last one partial.
        var p = new PaginacionModel { ElementosPagina = 10, TotalElementos = 25 };
        Assert.Equal(3, p.NumeroDePaginas);
        p.EstablecerPagina(2);
        Assert.Equal(2, p.PaginaActual());
        Assert.True(p.PaginaEsActiva(2));
        // Asking for page 9 of 3 still gives offset 24 and counts as the last page.
        p.EstablecerPagina(9);
        Assert.Equal(24, p.Offset);
        Assert.True(p.PaginaEsUltima());
        Assert.Equal(24, PaginacionModel.GetPaginacion(p).Offset);
        // 20 items fill exactly 2 pages, which tests the last-page check when the division is
        // even.
        var exacta = new PaginacionModel { ElementosPagina = 10, TotalElementos = 20 };
        exacta.EstablecerPagina(2);
        Assert.True(exacta.PaginaEsUltima());
        exacta.EstablecerPagina(1);
        Assert.False(exacta.PaginaEsUltima());
        Assert.Equal("b", new ListadoPaginadoModel<string> { Resultados = ["b", "c"] }.PrimerElemento());
        Assert.Null(new ListadoPaginadoModel<string>().PrimerElemento());
    }

    [Fact]
    public void MontosValidadosConSuMensaje()
    {
        // Monto 0 breaks the positive rule and Vuelto -1 breaks the non-negative rule, each with
        // its own message.
        Assert.Equal(["Monto: campo requerido. Monto debe ser mayor a cero", "Vuelto: campo requerido. Monto debe ser mayor o igual a cero."],
            Errores(new Pago { Monto = 0, Vuelto = -1 }));
        // A positive Monto with a null Referencia makes the conditional rule report its custom
        // message.
        Assert.Equal(["Referencia requerida"], Errores(new Pago { Monto = 5 }));
        Assert.Empty(Errores(new Pago { Monto = 5, Referencia = "R" }));
    }

    [Fact]
    public void TerminoDeBusquedaRequerido()
    {
        Assert.Equal(["Término de búsqueda requerido"], Errores(new ClaveBaseBusquedaModel<int>()));
        Assert.Empty(Errores(new ClaveBusquedaModel<ClaveBaseInt> { TerminoBusqueda = new ClaveBaseInt(1) }));
    }

    [Fact]
    public void UsuarioDesdeClaims()
    {
        var identidad = new ClaimsIdentity([new(ClaimTypes.Name, "ana"), new(ClaimTypes.Email, "ana@ejemplo.example"), new(ClaimTypes.Role, "dist")], "prueba");
        var u = new UsuarioAutenticadoModel(new ClaimsPrincipal(identidad));
        Assert.Equal("ana@ejemplo.example", u.UserId);
        Assert.True(u.EsDist && u.EsDistOSuperior && u.EsTecnicoOSuperior);
        Assert.False(u.EsAdmin || u.EsTecnico);
        // A null principal gives no roles instead of throwing.
        Assert.False(new UsuarioAutenticadoModel(null).EsTecnicoOSuperior);
    }

    [Fact]
    public void UbicacionYTelefonos()
    {
        Assert.Equal("https://www.google.com/maps/search/?api=1&query=10.5,-66.9", new GeoLocalizacionModel { Latitud = 10.5m, Longitud = -66.9m }.Url());
        // Whitespace-only input gives null, not an empty list.
        Assert.Null(TelefonoModel.GetTelefonosModel(" "));
        Assert.Equal("555", TelefonoModel.GetTelefonosModel("555").Single().ToString());
    }
}
