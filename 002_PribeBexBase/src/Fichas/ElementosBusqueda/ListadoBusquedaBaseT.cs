namespace PribeBex.Base.Fichas.ElementosBusqueda
{
    /// <summary>
    /// Typed listing; subclasses implement the string search and fill Listado.
    /// </summary>
    public abstract class ListadoBusquedaBase<T> : ListadoBusquedaBase where T : ElementoBase
    {
        /// <summary>
        /// Definición del método busqueda que el desarrollador deberá de sobreescribir
        /// </summary>
        /// <param name="terminoBusqueda"></param>
        /// <param name="tipoFiltroBusqueda"></param>
        /// <param name="desplazamientoRegistro"></param>
        /// <param name="paginacionDesde"></param>
        /// <param name="paginacionMaximoElementos"></param>
        /// <returns></returns>
        protected abstract bool AccionRealizarBusqueda(string terminoBusqueda, ParametroRevisarTransaccion? tipoFiltroBusqueda, DesplazamientoRegistro? desplazamientoRegistro = null, int? paginacionDesde = null, int? paginacionMaximoElementos = null);

        /// <summary>
        ///  Colección de elementos en el resultado, con base en la página o conjunto de resultados actual
        /// </summary>
        public List<T>? Listado
        {
            // Throws InvalidCastException if the field holds something other than List<T>.
            get => (List<T>?)listado;
            protected set => listado = value;
        }

        /// <summary>
        /// Obtiene el último elemento seleccionado, solo disponible para colocar en la interface
        /// </summary>
        public T? UltimoElementoSeleccionadoInstancia => UltimoElementoSeleccionado as T;

        /// <summary>
        /// Realiza una búsqueda en email.object, les pegará a las claves marcadas como buscadoras para tratar de encontrar los elementos indicado en las clave y la clave de búsqueda
        /// </summary>
        /// <param name="Claves"></param>
        /// <param name="Desplazamiento"></param>
        /// <param name="PaginacionOffset"></param>
        /// <param name="PaginacionLimite"></param>
        /// <returns></returns>
        public override bool RealizarBusqueda(ClavesBusqueda Claves, DesplazamientoRegistro? Desplazamiento = null, int? PaginacionOffset = null, int? PaginacionLimite = null)
        {
            // The previous results are cleared before every search, so a failed search leaves
            // Listado null.
            Listado = null;
            // A non-null offset means a further page of the same search, so the stored keys
            // replace the ones passed in and the last search is repeated.
            if (PaginacionOffset is not null)
            {
                Claves = UltimaClave;
            }
            else
            {
                // A new keyed search resets the string search state so the two kinds are not mixed
                // when paging.
                UltimaClave = Claves;
                UltimaClaveString = null;
                UltimoFiltro = null;
            }

            return AccionRealizarBusqueda(Claves, Desplazamiento, PaginacionOffset, PaginacionLimite);
        }

        public override bool RealizarBusqueda(string palabraClave, ParametroRevisarTransaccion? tipoFiltro, DesplazamientoRegistro? desplazamiento = null, int? paginacionOffset = null, int? paginacionLimite = null)
        {
            Listado = null;
            // On paging the stored term and filter override the arguments; otherwise they are
            // saved for the next page.
            if (paginacionOffset is not null)
            {
                palabraClave = UltimaClaveString;
                tipoFiltro = UltimoFiltro;
            }
            else
            {
                UltimaClaveString = palabraClave;
                UltimoFiltro = tipoFiltro;
            }

            return AccionRealizarBusqueda(palabraClave, tipoFiltro, desplazamiento, paginacionOffset, paginacionLimite);

        }

        /// <summary>
        /// Ejecuta en la interface de usuario un procedimiento para realizar y mostrar una búsqueda en un rango específico de elementos
        /// </summary>
        /// <param name="clavesBusqueda"></param>
        /// <param name="desplazamientoRegistro"></param>
        /// <param name="paginacionDesde"></param>
        /// <param name="paginacionMaximoElementos"></param>
        public virtual bool AccionRealizarBusqueda(ClavesBusqueda clavesBusqueda, DesplazamientoRegistro? desplazamientoRegistro = null, int? paginacionDesde = null, int? paginacionMaximoElementos = null)
        {
            // Default keyed search uses only the first entry's value as a plain term with no
            // filter; other keys are ignored and an empty or null key set returns false.
            if (clavesBusqueda is not null && clavesBusqueda.Any())
            {
                return AccionRealizarBusqueda(Convert.ToString(clavesBusqueda.First().Value), null, desplazamientoRegistro, paginacionDesde, paginacionMaximoElementos);
            }
            return false;
        }



        /// <summary>
        /// Ejecuta la acción de recuperar un listado de todos los elementos disponibles (usa accionrealizarbusqueda con parámetros nulos)
        /// </summary>
        public bool AccionMostrarListado()
        {
            // The cast selects the string overload; a null term lists everything.
            return AccionRealizarBusqueda((string?)null, null, null);
        }
    }
}
