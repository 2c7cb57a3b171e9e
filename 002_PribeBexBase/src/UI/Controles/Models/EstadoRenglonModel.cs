/*
 * Holds a row's state and raises PropertyChanged only when a different value is assigned, so
 * setting the same state again is silent; EstaOK is true only for ValorEstadoRenglon.Listo.
 */
using PribeBex.Base.Interfaces;

namespace PribeBex.Base.UI.Controles.Models
{
    public class EstadoRenglonModel : System.ComponentModel.INotifyPropertyChanged
    {
        private ValorEstadoRenglon _estadoRenglon;
        public ValorEstadoRenglon EstadoRenglon
        {
            get => _estadoRenglon;
            set
            {
                if (_estadoRenglon == value) return;
                _estadoRenglon = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(EstadoRenglon)));
            }
        }
        public bool EstaOK => EstadoRenglon == ValorEstadoRenglon.Listo;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
