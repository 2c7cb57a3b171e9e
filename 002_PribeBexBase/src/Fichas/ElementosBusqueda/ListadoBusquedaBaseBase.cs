using PribeBex.Base.Fichas;
using PribeBex.Base.Fichas.ElementosBusqueda;

namespace PribeBex.Base.Fichas.ElementosBusqueda
{
    /// <summary>
    /// Untyped root, so UI code can read results and search without knowing the element type.
    /// </summary>
    public abstract class ListadoBusquedaBaseBase
    {
        public abstract Exception? UltimoError { get; set; }

        #region Campos

        /// <summary>
        /// Must hold an IList, since ListadoBase casts it and throws otherwise.
        /// </summary>
        protected System.Collections.IEnumerable listado;

        #endregion

        #region Propiedad

        /// <summary>
        ///  Colección de elementos en el resultado, con base en la página o conjunto de resultados actual
        /// </summary>
        public System.Collections.IList? ListadoBase => (System.Collections.IList?)listado;

        /// <summary>
        /// False both when there is no list and when it is empty.
        /// </summary>
        public bool ListadoTieneElementos => ListadoBase?.Count > 0;

        #endregion

        #region Metodo

        /// <summary>
        /// Realiza una búsqueda en email.object, les pegará a las claves marcadas como buscadoras para tratar de encontrar los elementos indicado en las clave y la clave de búsqueda
        /// </summary>
        /// <param name="palabraClave">La palabra clave a buscar, puede ser nulo, empty, andcvacío, es para mostrar todos</param>
        /// <param name="tipoFiltro">Este parámetro puede ser nulo, es para especificar el tipo objetivo de búsqueda</param>
        /// <param name="desplazamiento">Indica las direcciones de desplazamiento disponibles respecto al registro actual, colocar en nulo cuando no se aplica</param>
        /// <param name="paginacionOffset">Página actual seleccionada cuando se está mostrando la paginación. En caso de no deseste mostrar paginación, colocar con el valor de nulo, este valor es complementado con el parámetro "paginacionLimite"</param>
        /// <param name="paginacionLimite">Parámetro que es complementado con el parámetro "paginacionOffset, es la cantidad de registros a mostrar, en caso de no deseste mostrar paginación, colocar con el valor de nulo</param>
        /// <returns>El resultado puede ser establecido con "ListadoBase" o "Listado Tipado"</returns>
        public abstract bool RealizarBusqueda(string palabraClave, ParametroRevisarTransaccion? tipoFiltro, DesplazamientoRegistro? desplazamiento = null, int? paginacionOffset = null, int? paginacionLimite = null);

        public abstract bool RealizarBusqueda(ClavesBusqueda clavesBusqueda, DesplazamientoRegistro? desplazamiento = null, int? paginacionOffset = null, int? paginacionLimite = null);

        #endregion
    }
}
