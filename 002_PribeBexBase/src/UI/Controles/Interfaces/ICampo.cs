/*
 * Describes an input field: name, label, required flag, length and upper-case setting.
 */
namespace PribeBex.Base.UI.Controles.Interfaces
{
    public interface ICampo
    {
        string Nombre { get; set; }
        string Etiqueta { get; set; }
        bool Requerido { get; set; }
        int Longitud { get; set; }
        bool AllCaps { get; set; }
    }
}
