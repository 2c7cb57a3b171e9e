using PribeBex.Base.Fichas.ListadosRapidos.Claves;
using PribeBex.Base.Interfaces;
using PribeBex.Base.Modelos.DB;
using PribeBex.Base.Tipos;
using System;

namespace PribeBex.Base.Modelos.Fichas
{
    /// <summary>
    /// Typed-key variant; Claves is created on first read so it is never null for callers.
    /// </summary>
    public abstract class FichaBase<TClave>: FichaBase, IConsumeEntidadDB<TClave> where TClave : ClaveBase, new() 
    {
        #region Variables
        protected const string FormatoCamposSl = "{0} ({1})";
        private TClave? _claves;
        #endregion

        #region Propiedades
        public TClave Claves
        {
            get => _claves ??= new TClave();
            set => _claves = value;
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Setting Claves to default makes the next read build a fresh empty key instead of keeping
        /// the old one.
        /// </summary>
        public override void Limpiar()
        {
            base.Limpiar();
            Claves = default;
        }

        /// <summary>
        /// Guarda o elimina en la base de datos según las claves.
        /// </summary>
        /// <param name="claves">Debe tener las claves cargadas. Debe coincidir en alcance con el generado al cargar</param>
        /// <param name="eliminar">Si es true, se buscará el código para eliminarlo de la Base de datos. En caso contrario, se gardará</param>
        /// <param name="excepcion">Captura de excepción manejada</param>
        /// <returns>True si logra actualizar del código los datos en la base de datos. De lo contrario False.</returns>
        public abstract bool GuardarDesdeCodigo(TClave claves, bool eliminar, ref Exception excepcion);

        public abstract bool CargarDesdeCodigo(TClave claves);
        #endregion
    }
}
