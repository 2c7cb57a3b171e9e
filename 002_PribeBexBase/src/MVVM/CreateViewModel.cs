/*
 * Factory delegate returning a new window view model of the given type.
 */
namespace PribeBex.Base.MVVM
{
    public delegate TViewModel CreateViewModel<TViewModel>() where TViewModel : VentanaViewModelBase;
}
