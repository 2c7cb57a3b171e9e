/*
 * Offset-based paging with a paged result list. PaginacionModel turns an offset, a page size and
 * an optional total into page counts, the current page and the offset for a chosen page, and maps
 * itself to Paginacion. ListadoPaginadoModel pairs that state with one page of results and a dirty
 * flag.
 */
using PribeBex.Base.Fichas.ElementosBusqueda;
using System.Collections.Generic;
using System.Linq;

namespace PribeBex.Base.Shared
{
    public class PaginacionModel
    {
        public int Offset { get; set; }
        public int ElementosPagina { get; set; }
        public int? TotalElementos { get; set; }

        /// <summary>
        /// A null total compares as false, so paging stays off until the total is known and both
        /// numbers are positive.
        /// </summary>
        public bool HayPaginador => TotalElementos > 0 && ElementosPagina > 0;

        public int NumeroDePaginasEnteras
        {
            get
            {
                if (!HayPaginador)
                    return 0;
                else
                    return TotalElementos.Value / ElementosPagina;
            }
        }

        /// <summary>
        /// Adds one page for any remainder. For example, a total of 25 at 10 per page gives 2 whole
        /// pages, and since 10*2 &lt; 25 the result is 3 pages.
        /// </summary>
        public int NumeroPaginasFraccionadas => ( (ElementosPagina * NumeroDePaginasEnteras) < TotalElementos) ? 1 : 0;

        public int NumeroDePaginas => NumeroDePaginasEnteras + NumeroPaginasFraccionadas;

        public bool PaginaEsActiva(int numeroPagina)
        {
            // Page numbers start at 1, so page 3 at 10 per page covers offsets 20 through 29.
            var offsetMinInclusive = (numeroPagina - 1) * this.ElementosPagina;
            var offsetMaxExclusive = offsetMinInclusive + this.ElementosPagina;

            return Offset >= offsetMinInclusive && Offset < offsetMaxExclusive;
        }

        /// <summary>
        /// True once the offset reaches the last page; with an exact fit, e.g. 20 at 10, that is
        /// the second page.
        /// </summary>
        public bool PaginaEsUltima()
        {
            var offsetMinInclusive = (NumeroDePaginas - 1) * this.ElementosPagina;

            return (Offset >= offsetMinInclusive);
        }

        public int PaginaActual()
        {
            // Offset 25 at 10 per page gives 25/10+1 = 3; a page size of zero falls back to page
            // 1.
            if (this.ElementosPagina > 0)
                return (this.Offset / this.ElementosPagina) + 1;
            else
                return 1;
        }

        public void EstablecerPagina(int numeroPagina)
        {
            var offset = (numeroPagina - 1) * this.ElementosPagina;

            // Clamps to the last element, not to the start of the last page. For example, page 5
            // at 10 per page with a total of 25 gives offset 40, which is cut to 24. A total of
            // zero or null ends at offset 0.
            if (offset + 1 > this.TotalElementos.GetValueOrDefault(0))
                offset = this.TotalElementos.GetValueOrDefault(0) - 1;
            if (offset < 0)
                offset = 0;

            this.Offset = offset;
        }

        /// <summary>
        /// A null model yields a Paginacion with its default values.
        /// </summary>
        public static Paginacion GetPaginacion(PaginacionModel paginacionModel)
        {
            if (paginacionModel != null) {
                return new Paginacion() { LimitePagina = paginacionModel.ElementosPagina, Offset = paginacionModel.Offset, TotalElementos = paginacionModel.TotalElementos };
            }

            return new Paginacion() ;
        }
    }

    public class ListadoPaginadoModel<TElemento> : IDirty
    {
        public PaginacionModel Paginacion { get; set; }

        public List<TElemento> Resultados { get; set; }

        public bool TieneResultados
        {
            get
            {
                if (Resultados == null)
                    return false;
                else
                    return Resultados.Any();
            }
        }

        public bool? Dirty { get; set; }

        /// <summary>
        /// Null or empty results give default(TElemento), which is null for reference types.
        /// </summary>
        public TElemento PrimerElemento()
        {
            if (TieneResultados)
                return Resultados.FirstOrDefault();
            else
                return default(TElemento);
        }
    }
}
