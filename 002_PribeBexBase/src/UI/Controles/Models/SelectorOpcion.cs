/*
 * One option in a selector, identified solely by Indice: Equals and GetHashCode use only it, so
 * two options with the same index but different titles are equal in sets and lookups. Chained
 * constructors add title, explanation and icon key in turn; the generic subclass carries a
 * read-only payload Valor.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace PribeBex.Base.UI.Controles.Models
{
    public class SelectorOpcion(int indice) : ObservableObject
    {
        /// <summary>
        /// Defaults to 300, but SelectorOpciones.MontarColeccion overwrites it with the
        /// collection's width.
        /// </summary>
        private int _anchoMaximo = 300;
        public SelectorOpcion(int indice, string titulo) : this(indice)
        {
            Titulo = titulo;
        }
        public SelectorOpcion(int indice, string titulo, string explicacion) : this(indice, titulo)
        {
            Explicacion = explicacion;
        }
        public SelectorOpcion(int indice, string titulo, string explicacion, string iconoRecursoKey) : this(indice, titulo, explicacion)
        {
            IconoRecursoKey = iconoRecursoKey;
        }

        public string Explicacion { get; set; }
        public int Indice { get; } = indice;
        /// <summary>
        /// Used whenever no icon key is passed, including by the generic subclass, whose
        /// constructor takes none.
        /// </summary>
        public string IconoRecursoKey { get; set; } = "IconoOpcionSelector";
        public bool Predeterminado { get; set; }
        public string Titulo { get; set; }
        public int AnchoMaximo
        {
            get => _anchoMaximo;
            set => SetProperty(ref _anchoMaximo, value);
        }

        public override string ToString()
        {
            return Titulo ?? base.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is SelectorOpcion selectorOpcion && selectorOpcion.Indice == Indice;
        }
        public override int GetHashCode()
        {
            return Indice.GetHashCode();
        }
    }
    public class SelectorOpcion<T> : SelectorOpcion
    {
        public SelectorOpcion(int indice, string titulo, string explicacion, T valor) : base(indice, titulo, explicacion)
        {
            Valor = valor;
        }
        public T Valor { get; }
    }
}
