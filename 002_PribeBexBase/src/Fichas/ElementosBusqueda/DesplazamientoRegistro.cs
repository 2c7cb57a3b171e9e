namespace PribeBex.Base.Fichas.ElementosBusqueda
{
    /// <summary>
    /// Holds the key or keys of the reference record plus the direction to move from it; the
    /// constructor always starts with exactly one key.
    /// </summary>
    public class DesplazamientoRegistro
    {
        public DesplazamientoRegistro(object Clave, DireccionDesplazamientoRegistro Direccion)
        {
            this.Direccion = Direccion;
            Claves = new List<object> { Clave };
        }

        /// <summary>
        /// Settable, so it may be replaced by an empty list, in which case Clave returns null.
        /// </summary>
        public List<object> Claves { get; set; }

        /// <summary>
        /// Solo retorna la primera clave, siempre el elemento Claves primero, mientras que elementos posteriores son para multiplexaciones
        /// </summary>
        public object? Clave { get => Claves.Any() ? Claves[0] : null; }

        public DireccionDesplazamientoRegistro Direccion { get; set; }
    }
}
