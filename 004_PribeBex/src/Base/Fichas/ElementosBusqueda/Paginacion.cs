using System.Linq;
using PribeBex.Prime;

namespace PribeBex.Base.Fichas.ElementosBusqueda
{
    /// <summary>
    /// Representa la paginación de una consulta, controlando offset, límite de página y navegación entre páginas.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Esta clase centraliza toda la logica de paginación usada por los resultados de búsqueda,
    /// evitando repetir cálculos de offset, páginas anteriores o siguientes en cada widget o componente.
    /// </para>
    /// <para>
    /// Las propiedades <see cref="SiguienteOffset"/> y <see cref="AnteriorOffset"/> se recalculan automáticamente
    /// cada vez que se modifica <see cref="ElementoBase"/>, <see cref="Offset"/>, <see cref="LimitePagina"/> o
    /// <see cref="TotalElementos"/>, de forma que siempre reflejan la ventana de navegación correcta.
    /// </para>
    /// </remarks>
    public class Paginacion
    {
        private int _elementobase;
        private int _limitePagina;
        private int _offSet;
        private int? _totalElementos;

        /// <summary>
        /// Offset mínimo a partir del cual se considera que existe una página anterior.
        /// </summary>
        public int ElementoBase
        {
            get => _elementobase;
            set
            {
                // Every setter recalculates, so the properties can be assigned in any order. Both
                // offsets are consistent once the last assignment has run.
                _elementobase = value;
                Recalcular();
            }
        }

        /// <summary>
        /// Número total de resultados disponibles para la consulta actual.
        /// Es <see langword="null"/> cuando se desconoce el total.
        /// </summary>
        public int? TotalElementos
        {
            get => _totalElementos;
            set
            {
                _totalElementos = value;
                Recalcular();
            }
        }

        /// <summary>
        /// Número máximo de elementos que se mostrarán por página.
        /// </summary>
        public int LimitePagina
        {
            get => _limitePagina;
            set
            {
                _limitePagina = value;
                Recalcular();
            }
        }

        /// <summary>
        /// Desplazamiento (número de elementos saltados desde el principio) de la página actual.
        /// </summary>
        public int Offset
        {
            get => _offSet;
            set
            {
                _offSet = value;
                Recalcular();
            }
        }

        /// <summary>
        /// Offset de la página siguiente.
        /// Es <see langword="null"/> cuando la página actual es la última
        /// (ya se han mostrado todos los resultados hasta <see cref="TotalElementos"/>);
        /// usa <see cref="TieneSiguienteOffset"/> para comprobarlo de una forma más legible.
        /// </summary>
        public int? SiguienteOffset { get; private set; }

        /// <summary>
        /// Offset de la página anterior.
        /// Es <see langword="null"/> cuando retroceder una página quedaría por debajo de <see cref="ElementoBase"/>;
        /// usa <see cref="TieneAnteriorOffset"/> para comprobarlo de una forma más legible.
        /// </summary>
        public int? AnteriorOffset { get; private set; }

        /// <summary>
        /// Indica si existe una página siguiente; equivalente a <c>SiguienteOffset.HasValue</c>.
        /// </summary>
        public bool TieneSiguienteOffset => SiguienteOffset.HasValue;

        /// <summary>
        /// Indica si existe una página anterior; equivalente a <c>AnteriorOffset.HasValue</c>.
        /// </summary>
        public bool TieneAnteriorOffset => AnteriorOffset.HasValue;

        /// <inheritdoc />
        public override string ToString()
        {
            if (!TieneAnteriorOffset)
            {
                // Returns null when everything fits on one page. An unknown total makes the
                // comparison false, so the first-page label is used instead.
                return TotalElementos <= LimitePagina
                    ? null
                    : string.Format(Texto.PaginacionPrimeros, LimitePagina);
            }

            // Example: TotalElementos 25 and Offset 20 give a last-page count of 5 elements.
            return !TieneSiguienteOffset
                ? string.Format(Texto.PaginacionUltimos, TotalElementos - Offset)
                : string.Format(Texto.PaginacionMedios, Offset + 1, Offset + LimitePagina);
        }

        /// <summary>
        /// Recalcula <see cref="SiguienteOffset"/> y <see cref="AnteriorOffset"/> a partir del estado interno actual;
        /// se ejecuta automáticamente desde los setters de las propiedades.
        /// </summary>
        private void Recalcular()
        {
            // A null TotalElementos makes the comparison false, so with an unknown total a next
            // offset always exists. Example: Offset 20, LimitePagina 10, TotalElementos 25 gives
            // 30 >= 25, so SiguienteOffset is null.
            SiguienteOffset = Offset + LimitePagina >= TotalElementos ? null : Offset + LimitePagina;
            // Example: Offset 20, LimitePagina 10, ElementoBase 0 gives 10. With Offset 5 the
            // result is -5, below the base, so AnteriorOffset is null.
            AnteriorOffset = Offset - LimitePagina < ElementoBase ? null : Offset - LimitePagina;
        }

        /// <summary>
        /// Aplica el offset y la limitación de página sobre una query para devolver solo
        /// los elementos correspondientes a la página actual; usa directamente <see cref="Offset"/> y <see cref="LimitePagina"/>.
        /// </summary>
        /// <typeparam name="T">Tipo de los elementos de la query.</typeparam>
        /// <param name="queryable">Query base sobre la que aplicar la paginación.</param>
        /// <returns>La query con <c>Skip</c> y <c>Take</c> aplicados.</returns>
        public IQueryable<T> Aplicar<T>(IQueryable<T> queryable)
        {
            // Skip is added only when there is something to skip, so the first page keeps the
            // plain query.
            if (Offset > 0)
            {
                queryable = queryable.Skip(Offset);
            }

            // Take is always applied, so a LimitePagina of 0 yields no elements. Check
            // PuedeAplicar before calling.
            queryable = queryable.Take(LimitePagina);

            return queryable;
        }

        /// <summary>
        /// Indica si la paginación tiene el estado mínimo necesario para aplicarse sobre una query.
        /// </summary>
        public bool PuedeAplicar()
        {
            // Both conditions must hold before calling Aplicar. A zero or negative page limit, or
            // a negative offset, is rejected.
            return Offset >= 0 && LimitePagina > 0;
        }
    }
}
