/*
 * Immutable filter descriptor that holds a code, a description, the type of its parameter and
 * whether the parameter is required.
 */
namespace PribeBex.Base.Fichas
{
    /// <summary>
    /// Este parámetro Legado la intención es definir los filtros mediante los cuales se revisa una transacción
    /// </summary>
    public class ParametroRevisarTransaccion
    {
        /// <summary>
        /// String unless a constructor that takes a type replaces it.
        /// </summary>
        public Type TipoParametro { get; } = typeof(string);

        /// <summary>
        /// Leaves Descripcion null and RequiereParametro false.
        /// </summary>
        public ParametroRevisarTransaccion() => Codigo = 0;

        public ParametroRevisarTransaccion(int codigo, string descripcion)
        {
            Codigo = codigo;
            Descripcion = descripcion;
        }

        /// <summary>
        /// Giving a type marks the parameter as required.
        /// </summary>
        public ParametroRevisarTransaccion(int codigo, string descripcion, Type tipoParametro) : this(codigo, descripcion)
        {
            RequiereParametro = true;
            TipoParametro = tipoParametro;
        }

        /// <summary>
        /// Runs after the chained constructor has set the flag to true. Example: passing false ends
        /// with RequiereParametro false.
        /// </summary>
        public ParametroRevisarTransaccion(int codigo, string descripcion, Type tipoParametro, bool requerido) : this(codigo, descripcion, tipoParametro) => RequiereParametro = requerido;

        public int Codigo { get; }
        public string Descripcion { get; }
        public bool RequiereParametro { get; }
    }
}
