using PribeBex.Base.Fichas;
using PribeBex.Base.Interfaces;

namespace PribeBex.Base.Fichas.ElementosBusqueda
{
    /// <summary>
    /// Adds keyed search, paging state and logged error reporting on top of the untyped listing
    /// base.
    /// </summary>
    public abstract class ListadoBusquedaBase : ListadoBusquedaBaseBase, IProporcionaExcepcionManejada
    {
        public const string KEY_ESTRICTO_CODIGO = "cc";
        /// <summary>
        /// Builds a single-entry key set marking the search as strict by code.
        /// </summary>
        public ClavesBusqueda ClaveBusquedaEstrictoCodigo<T>(T Codigo) => new ClavesBusqueda { [KEY_ESTRICTO_CODIGO] = Codigo };


        #region Propiedad

        private Exception? _ultimoError;
        /// <summary>
        /// Indica la descripción del tipo de búsqueda realizada
        /// </summary>
        public string? TituloBusqueda
        {
            get;
            set;
        }

        public string? SubTituloBusqueda
        {
            get;
            set;
        }

        /// <summary>
        /// Permite establecer la dirección de desplazamiento del registro mostrado, respecto a la primera "clave" de las devueltas en el último listado, puede quedar como nula si no existen anteriores.
        /// </summary>
        public DesplazamientoRegistro? Desplazamiento { get; protected set; }

        /// <summary>
        /// El número total de elementos seleccionados
        /// </summary>
        public int TotalElementos => Paginacion?.TotalElementos ?? ListadoBase?.Count ?? 0;

        /// <summary>
        /// Objeto que proporciona información de la paginación, aplicable si se mostró la paginación en la ventana final de resultado y el usuario decide volver a realizar la busqueda, en ese caso se reutilizará ese objeto de paginación
        /// </summary>
        public Paginacion? Paginacion { get; protected set; }

        /// <summary>
        /// Indica que este listado viene de una busqueda paginada
        /// </summary>
        public bool TienePaginacion => Paginacion is not null;

        /// <summary>
        /// El objeto buscado en la última búsqueada
        /// </summary>
        public ParametroRevisarTransaccion? UltimoFiltro { get; set; }

        public string? UltimaClaveString { get; set; }

        /// <summary>
        /// La clave de búsqueda utilizada en la última búsqueda
        /// </summary>
        public ClavesBusqueda? UltimaClave { get; set; }

        public object? UltimoElementoSeleccionado { get; set; }

        /// <summary>
        /// El último error reportado en la clase
        /// </summary>
        public override Exception? UltimoError
        {
            get => _ultimoError;

            set
            {
                _ultimoError = value;
                // The log entry uses the runtime type name as the action description.
                ContenedorExcepcionManejadaLogger.ReportarExcepcionManejada(value, GetType().ToString());
            }
        }

        #endregion

        #region Interfaz


        public virtual ClavesBusqueda ClavesBusquedaPorDefecto()
        {
            return new ClavesBusqueda();
        }

        #endregion

        /// <summary>
        /// Called after each page when looping: with all records requested and a next offset
        /// available it moves the offset forward and leaves loopOk unchanged; otherwise it sets
        /// loopOk to true, and in the all-records case also drops Paginacion.
        /// </summary>
        protected void ProcesarCondicionPaginacionLoop(ref int? paginacionOffset, bool recuperarTodosLosRegistros, ref bool loopOk)
        {
            if (recuperarTodosLosRegistros)
            {
                if (Paginacion?.SiguienteOffset is not null)
                {
                    paginacionOffset = Paginacion.SiguienteOffset;
                    return;
                }
                Paginacion = null;
                loopOk = true;
                return;
            }
            loopOk = true;
            return;
        }

    }
}
