// One short example of each library: dotnet run --project examples
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using PribeBex.Base.Fichas.ElementosBusqueda;
using PribeBex.Base.Shared;
using PribeBex.Base.Shared.Validadores;
using PribeBex.Base.Utils;
using PribeBex.Base.Utils.Fiscal;
using PribeBex.Base.Utils.RawPrint;
using PribeBex.Base.Utils.Texto;
using PribeBex.Prime.Models;
using Stubs.RawPrinter;

// Printed numbers use the invariant culture whatever the machine's settings, for any code that
// formats with the current culture.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

// 004: page through a list and format an amount.
var paginacion = new Paginacion { Offset = 10, LimitePagina = 10, TotalElementos = 25 };
// The same 25 elements the counts describe are paged through Aplicar as an IQueryable.
Console.WriteLine($"004 {paginacion}: {string.Join(",", paginacion.Aplicar(Enumerable.Range(1, 25).AsQueryable()))}");
Console.WriteLine($"004 {MonedaModel.GetMonedaModel("USD").MontoFormateado(1234.5m, true)}");

// 003: number the pages and validate an amount.
var paginas = new PaginacionModel { ElementosPagina = 10, TotalElementos = 25, Offset = 10 };
// PaginacionModel gets the same numbers as Paginacion above, but here the page size is called
// ElementosPagina.
Console.WriteLine($"003 página {paginas.PaginaActual()} de {paginas.NumeroDePaginas}");
var pago = new Pago();
var errores = new List<ValidationResult>();
Validator.TryValidateObject(pago, new ValidationContext(pago), errores, true);
// Single throws unless exactly one validation error comes back, so the default Monto of 0 must
// fail RequeridoMontoPositivo.
Console.WriteLine($"003 {errores.Single().ErrorMessage}");

// 002: tax IDs, an amount in words and a ticket printed to the raw printer stand-in.
foreach (var (pais, id) in new[] { ("ve", "J-12345678-4"), ("mx", "GODE561231GR8") })
{
    // Each tuple passes an ID and a lowercase country code.
    var info = InfoFiscal.ObtenerInfoFiscalPaisID(id, pais);
    Console.WriteLine($"002 {info.EtiquetaValor}: {info.Denominacion}");
}
Console.WriteLine($"002 {1234.56m.Enletras()}");

var ticket = new TextoPlano(24);
ticket.Lineas.Add(new TextoPlanoLinea("Café", 2.5m));
ticket.Lineas.Add(new TextoPlanoLinea("Total", 2.5m) { EsTotal = true });
foreach (var linea in ticket.TotalLineas()) Console.WriteLine($"002 | {linea}");
// The ticket is loaded into a raw document with EmulacionImpresionEscPos and queued for a printer
// that writes to ticket.prn. The file's size is printed once Procesar has finished.
var documento = new DocumentoTextoRaw(new EmulacionImpresionEscPos(), new DimensionesPaginaDocumentoTextoRaw());
documento.Cargar(ticket);
var cola = new ColaRawPrinter();
cola.Agregar(new ImpresoraArchivo { RutaImpresora = "ticket.prn", Documento = documento });
await cola.Procesar();
Console.WriteLine($"002 ticket.prn: {new FileInfo("ticket.prn").Length} bytes");

/// <summary>
/// Monto defaults to 0, which the validation above depends on.
/// </summary>
class Pago
{
    [Display(Name = "Monto")]
    [RequeridoMontoPositivo]
    public decimal Monto { get; set; }
}
