/*
 * Plain paging settings plus a flag and a slot for a result count. No code here checks the values.
 */
namespace PribeBex.Base.Modelos.Reporting
{
public class DatosPaginacion
{
    #region Variables
    #endregion

    #region Propiedades
    public bool Paginar { get; set; }
    public int PaginarFilaInicio { get; set; }
    public int PaginarFilaRegistros { get; set; }
    public bool DevolverCuenta { get; set; }
    public int DevolverCuentaResultado { get; set; }
    #endregion
}
}
