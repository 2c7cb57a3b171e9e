/*
 * A selectable code/name pair with a group and a selection flag; it equates to a bare T by code,
 * and ToString shows the name or falls back to the code.
 */
using System;

namespace PribeBex.Base.UI.Controles.Models
{
    public class SelectorItem<T> : IEquatable<T>
    {
        public T Codigo { get; set; }
        public string Nombre { get; set; }
        public bool Seleccionado { get; set; }
        public string Grupo { get; set; }

        public bool Equals(T other)
        {
            return CodigoEsIgualA(other);
        }

        public bool CodigoEsIgualA(T other)
        {
            // A null Codigo matches only a null other, avoiding a call on null.
            if (Codigo == null)
                return other == null;
            return Codigo.Equals(other);
        }

        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(Nombre))
                return Codigo?.ToString() ?? string.Empty;
            else
                return Nombre;
        }
    }
}
