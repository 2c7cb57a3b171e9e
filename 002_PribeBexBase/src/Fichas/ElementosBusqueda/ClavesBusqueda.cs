/*
 * String-keyed dictionary of search values, with no behavior of its own.
 */
namespace PribeBex.Base.Fichas.ElementosBusqueda
{
    public class ClavesBusqueda : Dictionary<string, object>
    {
        public ClavesBusqueda() : base()
        {
        }

    }
}
