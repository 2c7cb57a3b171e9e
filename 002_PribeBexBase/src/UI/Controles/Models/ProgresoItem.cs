/*
 * Tracks progress of one described operation for data binding: a step count, a pointer into it and
 * a TipoEstadoProgreso state. Each setter also announces the derived properties that depend on it.
 * Progress is driven by the caller through IniciarPasos, Incrementar and Terminar, or by wrapping
 * a function in a Resultado method. It can also come from an IProveedorEstadoProgreso, whose
 * events are mapped onto a 100-step scale.
 */
using PribeBex.Base.Interfaces;
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace PribeBex.Base.UI.Controles.Models
{
    public class ProgresoItem: ObservableObject
    {
        public ProgresoItem(string Descripcion)
        {
            _descripcion = Descripcion;
        }
        public ProgresoItem(string Descripcion, IProveedorEstadoProgreso NuevoProveedorEstadoProgreso)
        {
            _descripcion = Descripcion;
            ProveedorEstadoProgreso = NuevoProveedorEstadoProgreso;
        }

        public string Descripcion
        {
            get => _descripcion;
            set
            {
                _descripcion = value;
                OnPropertyChanged(nameof(Descripcion));
            }
        }
        public bool EsIndeterminado => _estado == TipoEstadoProgreso.Indefinido;

        public TipoEstadoProgreso Estado
        {
            get => _estado;
            set
            {
                _estado = value;
                OnPropertyChanged(nameof(Estado));
                OnPropertyChanged(nameof(EsIndeterminado));
                OnPropertyChanged(nameof(ProgresoActivo));
            }
        }
        public string MensajeError
        {
            get => _mensajeError;
            set
            {
                _mensajeError = value;
                OnPropertyChanged(nameof(MensajeError));
            }
        }
        public int NumeroPasos
        {
            get => _numeroPasos;
            set
            {
                _numeroPasos = value;
                OnPropertyChanged(nameof(NumeroPasos));
            }
        }
        public IProveedorEstadoProgreso ProveedorEstadoProgreso
        {
            get => _proveedorEstadoProgreso;
            set
            {
                // A null provider is ignored and any previous one is kept; attaching sets 100
                // steps so the provider's fraction maps directly to percent.
                if (value != null)
                {
                    _proveedorEstadoProgreso = value;
                    NumeroPasos = 100;
                    value.ProgresoOperacion += HandlerEventoProveedorEstadoProgreso;
                }
            }
        }
        public int PunteroPasos
        {
            get => _punteroPasos;
            set
            {
                _punteroPasos = value;
                OnPropertyChanged(nameof(PunteroPasos));
                OnPropertyChanged(nameof(ProgresoActivo));
                OnPropertyChanged(nameof(PorcentajeProgreso));
            }
        }
        public int PorcentajeProgreso
        {
            get
            {
                // Guards against division by zero; 3 of 12 steps gives (3/12)*100 = 25, truncated
                // toward zero by the int cast.
                if (_numeroPasos > 0)
                    return (int)(((double)_punteroPasos / _numeroPasos) * 100);
                return 0;
            }
        }
        /// <summary>
        /// Unlike EsIndeterminado, this looks only at the step count being zero.
        /// </summary>
        public bool Indefinido => _numeroPasos == 0;
        public bool ProgresoActivo => _punteroPasos > 0 | _estado == TipoEstadoProgreso.Indefinido;

        private string _descripcion;
        private TipoEstadoProgreso _estado;
        private string _mensajeError;
        private int _numeroPasos;
        private IProveedorEstadoProgreso _proveedorEstadoProgreso;
        private int _punteroPasos;

        /// <summary>
        /// e.Valor is treated as a fraction: 0.42 becomes pointer 42 of the 100 steps.
        /// </summary>
        private void HandlerEventoProveedorEstadoProgreso(object sender, EstadoProgresoEventArgs e)
        {
            Estado = e.TipoEstadoProgreso;
            PunteroPasos = (int)(e.Valor * 100);
        }

        /// <summary>
        /// Clamps only the upper end: with 10 steps and pointer 9, Incrementar(3) gives 10;
        /// negative values lower the pointer with no floor.
        /// </summary>
        public void Incrementar(int Valor = 1)
        {
            var Calculo = _punteroPasos + Valor;
            if (Calculo > _numeroPasos)
                Calculo = _numeroPasos;
            PunteroPasos = Calculo;
        }
        public void Terminar(bool resultado)
        {
            Estado = resultado ? TipoEstadoProgreso.TerminadoOK : TipoEstadoProgreso.TerminadoError;
        }

        /// <summary>
        /// After this ProgresoActivo reads false until the first step, since the pointer is 0 and
        /// the state is EnCurso.
        /// </summary>
        public void IniciarPasos(int pasos)
        {
            PunteroPasos = 0;
            NumeroPasos = pasos;
            Estado = TipoEstadoProgreso.EnCurso;
        }

        /// <summary>
        /// An exception from funcion propagates before Terminar, leaving Estado as Indefinido.
        /// </summary>
        public bool ResultadoFuncionDuracionIndefinida(Func<bool> funcion)
        {
            Estado = TipoEstadoProgreso.Indefinido;
            var res = funcion.Invoke();
            Terminar(res);
            return res;
        }
        /// <summary>
        /// An exception is stored in objetoPem.UltimoError, the item ends as TerminadoError and
        /// false is returned instead of throwing.
        /// </summary>
        public bool ResultadoFuncionDuracionIndefinida(IProporcionaExcepcionManejada objetoPem, Func<bool> funcion)
        {
            var res = false;
            Estado = TipoEstadoProgreso.Indefinido;
            try
            {
                res = funcion.Invoke();
                Terminar(res);
            }
            catch (Exception Excepcion)
            {
                objetoPem.UltimoError = Excepcion;
                Terminar(false);
            }
            return res;
        }
        /// <summary>
        /// Passes this item to funcion so it can call Incrementar as it works through the steps.
        /// </summary>
        public bool ResultadoFuncionPasos(int TotalPasos, Func<ProgresoItem, bool> funcion)
        {
            IniciarPasos(TotalPasos);
            var res = funcion.Invoke(this);
            Terminar(res);
            return res;
        }
    }
}
