/*
 * Listing rows that add a title and description to the code. One variant fixes the code as a
 * string and the other keeps it generic. Both implement IRenglonListadoTituloDescripcion, so
 * either can be handled through it.
 */
namespace PribeBex.Base.Modelos.Fichas.ListadosRapidos
{
    public class RenglonListadoTituloDescripcion: RenglonListado<string>, IRenglonListadoTituloDescripcion
    {
        #region Variables
        #endregion

        #region Propiedades
        public string Titulo { get; set; }
        public string Descripcion { get; set; }
        #endregion

        #region Métodos
        #endregion
    }

    public class RenglonListadoTituloDescripcion<TCodigo> : RenglonListado<TCodigo>, IRenglonListadoTituloDescripcion
    {
        #region Variables
        #endregion

        #region Propiedades
        public string Titulo { get; set; }
        public string Descripcion { get; set; }
        #endregion

        #region Métodos
        #endregion
    }
}
