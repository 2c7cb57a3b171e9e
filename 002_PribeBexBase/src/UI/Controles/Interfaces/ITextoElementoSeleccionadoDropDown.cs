/*
 * Holds the text shown for the selected dropdown element.
 */
namespace PribeBex.Base.UI.Controles.Interfaces
{
    public interface ITextoElementoSeleccionadoDropDown
    {
        string TextoElementoSeleccionadoDropDown { get; set; }
    }
}
