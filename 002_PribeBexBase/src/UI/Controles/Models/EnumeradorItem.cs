/*
 * Pairs an optional integer code with a display name.
 */
namespace PribeBex.Base.UI.Controles.Models
{
    public class EnumeradorItem
    {
        public int? Codigo { get; set; }
        public string Nombre { get; set; }
    }
}
