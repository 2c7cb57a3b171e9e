/*
 * View-model base for windows and dialogs that adds generated observable titles and a first-show
 * hook, which allows showing by default.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace PribeBex.Base.MVVM;

public partial class VentanaViewModelBase : ViewModelBase
{
    public virtual bool PuedeMostrarPorPrimeraVez() => true;

    [ObservableProperty]
    private string subTituloDialogo;

    [ObservableProperty]
    private string tituloDialogo;

    [ObservableProperty]
    private string tituloVentana;
}
