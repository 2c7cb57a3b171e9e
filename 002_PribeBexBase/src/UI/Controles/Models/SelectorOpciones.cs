/*
 * Base for a selector's option set: a subclass fills Opciones in LlenarOpciones, normally through
 * MontarColeccion, which stamps every option with the set's AnchoMaximo. Cancelling is always
 * allowed while there are no options, so an empty selector can still be closed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PribeBex.Base.UI.Controles.Models
{
    public abstract class SelectorOpciones : ObservableObject
    {
        private bool _hayOpciones;
        public int AnchoMaximo { get; set; } = 400;

        /// <summary>
        /// LlenarOpciones runs from the base constructor, before any derived constructor body, so
        /// it can rely only on what derived field initializers have set.
        /// </summary>
        public SelectorOpciones()
        {
            LlenarOpciones();
        }
        /// <summary>
        /// AnchoMaximo is assigned before LlenarOpciones so MontarColeccion applies the requested
        /// width.
        /// </summary>
        public SelectorOpciones(int anchoMaximo)
        {
            AnchoMaximo = anchoMaximo;
            LlenarOpciones();
        }

        public bool ComandosSeleccion { get; }
        public ReadOnlyCollection<SelectorOpcion> Opciones
        {
            get => _opciones;
            protected set
            {
                _opciones = value;
                // Cached because PermitirCancelar depends on it, which is why that property is
                // announced too.
                _hayOpciones = _opciones?.Any() == true;
                OnPropertyChanged(nameof(Opciones));
                OnPropertyChanged(nameof(PermitirCancelar));
            }
        }

        protected abstract void LlenarOpciones();

        public SelectorOpcion OpcionSeleccionada
        {
            get => _opcionSeleccionada;
            set
            {
                // Null is ignored, so once a choice is made this setter cannot clear it.
                if (value != null)
                {
                    _opcionSeleccionada = value;
                    OnPropertyChanged(nameof(OpcionSeleccionada));
                }
            }
        }
        public bool PermitirCancelar
        {
            get => _permitirCancelar | !_hayOpciones;
            set => SetProperty(ref _permitirCancelar, value);
        }
        public string Prompt
        {
            get => _prompt;
            set => SetProperty(ref _prompt, value);
        }
        public string Titulo
        {
            get => _titulo;
            set => SetProperty(ref _titulo, value);
        }
        public Uri ImagenGrande { get; set; }
        public string ResourceKeyImagenGrande
        {
            get => _resourceKeyImagenGrande;
            set => SetProperty(ref _resourceKeyImagenGrande, value);
        }

        protected void MontarColeccion(System.Collections.Generic.List<SelectorOpcion> lista)
        {
            // A null list leaves Opciones unchanged; ReadOnlyCollection wraps the given list
            // rather than copying it.
            lista?.ForEach(selectorOpcion => selectorOpcion.AnchoMaximo = AnchoMaximo);
            if (lista != null)
                Opciones = new ReadOnlyCollection<SelectorOpcion>(lista);
        }

        private ReadOnlyCollection<SelectorOpcion> _opciones;
        private SelectorOpcion _opcionSeleccionada;
        private string _prompt;
        private bool _permitirCancelar = true;
        private string _resourceKeyImagenGrande;
        private string _titulo;
    }
}
