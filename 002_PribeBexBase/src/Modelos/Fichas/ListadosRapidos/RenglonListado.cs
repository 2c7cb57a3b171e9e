/*
 * Base quick-listing row holding only a code of the chosen type.
 */
namespace PribeBex.Base.Modelos.Fichas.ListadosRapidos
{
    public class RenglonListado<TCodigo>
    {
        #region Variables
        #endregion

        #region Propiedades
        public TCodigo Codigo { get; set; }
        #endregion

        #region Métodos
        #endregion
    }
}
