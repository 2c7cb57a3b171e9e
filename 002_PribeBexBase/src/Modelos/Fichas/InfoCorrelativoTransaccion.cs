/*
 * Plain holder for a label, a description and tooltip text, with no behavior.
 */
namespace PribeBex.Base.Modelos.Fichas;

public class InfoCorrelativoTransaccion
{
    #region Variables
    #endregion

    #region Propiedades
    public string Etiqueta { get; set; }
    public string Descripcion { get; set; }
    public string ToolTip { get; set; }
    #endregion

    #region Métodos
    #endregion
}
