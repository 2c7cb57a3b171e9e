namespace PribeBex.Prime.Tipos
{     
    /// <summary>
    /// Representa un resultado de búsqueda mínimo.
    /// </summary>
    public interface IResultadoBusqueda
    {
        /// <summary>
        /// Obtiene la sugerencia a mostrar en el buscador a partir del resultado actual.
        /// </summary>
        string Sugestion { get; set; }
    }

    /// <summary>
    /// Representa un resultado de búsqueda tipado por clave primaria.
    /// </summary>
    /// <typeparam name="TClave">Tipo de la clave primaria del resultado.</typeparam>
    public interface IResultadoBusqueda<TClave>
    {
        /// <summary>
        /// Obtiene la sugerencia a mostrar en el buscador a partir del resultado actual.
        /// </summary>
        string Sugestion { get; set; }

        /// <summary>
        /// Obtiene la clave primaria asociada al resultado final seleccionado.
        /// </summary>
        TClave Clave { get; set; }
    }

}
