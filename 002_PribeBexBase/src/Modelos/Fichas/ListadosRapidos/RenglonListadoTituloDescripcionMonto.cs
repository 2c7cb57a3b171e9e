/*
 * String-coded title and description row with an optional amount, null when absent.
 */
namespace PribeBex.Base.Modelos.Fichas.ListadosRapidos
{
    public class RenglonListadoTituloDescripcionMonto: RenglonListadoTituloDescripcion
    {
        #region Variables
        #endregion

        #region Propiedades
        public decimal? Monto { get; set; }
        #endregion

        #region Métodos
        #endregion
    }
}
