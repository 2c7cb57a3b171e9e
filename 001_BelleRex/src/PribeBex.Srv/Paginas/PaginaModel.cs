using System.Text.Json;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using PribeBex.Base.Fichas.ElementosBusqueda;
using PribeBex.Base.Shared;

namespace PribeBex.Srv.Models.Paginas
{
    public class PaginaModel : PageModel
    {
        private const string ClaveAlerta = "Alerta";

        /// <summary>The alert left by the previous post (read once).</summary>
        public ToastModel Alerta => TempData[ClaveAlerta] is string alerta ? JsonSerializer.Deserialize<ToastModel>(alerta) : null;

        /// <summary>
        /// Post/redirect/get: back to the page (or paginaDestino, handler) with the selected id,
        /// leaving as alert the OK text (formatted with titulo) or the result's errors (or mensajeError).
        /// </summary>
        protected IActionResult RedirigirSegunIdentityResult(IdentityResult resultado, string titulo, string mensajeOk,
            string mensajeError, string paginaDestino, string handler, string id)
        {
            var alerta = resultado.Succeeded
                ? new ToastModel { Severidad = Severidad.Success, Head = titulo, Mensaje = string.Format(mensajeOk, titulo) }
                : new ToastModel { Severidad = Severidad.Error, Head = titulo, Mensaje = mensajeError ?? string.Join(" ", resultado.Errors.Select(e => e.Description)) };
            TempData[ClaveAlerta] = JsonSerializer.Serialize(alerta);
            return RedirectToPage(paginaDestino, handler, new { id });
        }
    }

    public class PaginaListadoModelString : PaginaModel
    {
        /// <summary>The search of the query string: selected id, starts-with, keyword and offset.</summary>
        public ParametrosBusquedaListado GetParametrosBusquedaListado()
        {
            var query = Request.Query;
            var parametros = new ParametrosBusquedaListado { Id = query["id"], ComienzaPor = query["comienzaPor"], PalabraClave = query["palabraClave"] };
            parametros.Paginacion.Offset = int.TryParse(query["offset"], out var offset) ? offset : 0;
            return parametros;
        }
    }

    public class ParametrosBusquedaListado
    {
        public const int ElementosPorPagina = 20;

        public string Id { get; set; }
        public string ComienzaPor { get; set; }
        public string PalabraClave { get; set; }
        public bool TieneId => !string.IsNullOrWhiteSpace(Id);
        public bool TieneComienzaPor => !string.IsNullOrWhiteSpace(ComienzaPor);
        public bool TienePalabraClave => !string.IsNullOrWhiteSpace(PalabraClave);

        public Paginacion Paginacion { get; } = new() { LimitePagina = ElementosPorPagina };

        /// <summary>Counts the filtered query into TotalElementos; true when the page can be applied.</summary>
        public bool PaginacionHabilitada<T>(IQueryable<T> query)
        {
            Paginacion.TotalElementos = query.Count();
            return Paginacion.PuedeAplicar();
        }
    }
}
