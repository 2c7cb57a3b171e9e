/*
 * Base for detail rows. It tracks a lazily created concurrency semaphore and a key dictionary that
 * identifies the row. A row counts as stored while its keys are non-empty. DesvincularDB drops the
 * keys and resets the semaphore, so the row then reads as not in the database.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using PribeBex.Base.Interfaces;
using PribeBex.Base.MVVM;
using PribeBex.Base.Modelos.DB;

namespace PribeBex.Base.Modelos.Fichas.Renglones
{
public class RenglonBase: BaseDataObject, IRenglonDetalle, IProporcionaExcepcionManejada
{
    #region Variables
    private Exception _ultimoError;
    private SemaforoConcurrencia? _SemaforoConcurrencia;
    private Dictionary<string, object>? _claves;
#endregion

#region Propiedades
    /// <summary>
    /// Excluded from generated display fields and JSON output. Setting it also reports the
    /// exception under the row's title.
    /// </summary>
    [Display(AutoGenerateField = false)]
    [JsonIgnore]
    public Exception? UltimoError
    {
        get => _ultimoError;
        set
        {
            _ultimoError = value;
            ContenedorExcepcionManejadaLogger.ReportarExcepcionManejada(value, Titulo());
        }
    }
#endregion

#region Métodos
public void DesvincularDB()
{
    _claves = default;
    GetSemaforoConcurrencia().Limpiar();
}

public SemaforoConcurrencia GetSemaforoConcurrencia()
{
    return _SemaforoConcurrencia ??= new SemaforoConcurrencia();
}

    /// <summary>
    /// Contenedor de claves para identificar este item en un listado
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, object> GetClaves()
    {
        // Created empty on first call, so EstaDirty-free new rows report EstaEnDB false.
        return _claves ??= [];
    }

    public override bool EstaEnDB()
{
    return GetClaves().Count > 0;
}
#endregion
}
}
