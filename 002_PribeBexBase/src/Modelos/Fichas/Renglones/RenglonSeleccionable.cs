namespace PribeBex.Base.Modelos.Fichas.Renglones;

/// <summary>
/// Row that can be selected; Seleccionando is a flag a list uses while clearing other rows.
/// </summary>
public class RenglonSeleccionable : RenglonBase
{
    #region Variables
    private bool _seleccionado;
    #endregion

    #region Propiedades
    /// <summary>
    /// Acción ejecutar cuando se marca o desmarca un elemento. Útil para actualizar de forma masiva las listas que estén conectadas.
    /// </summary>
    public Action<RenglonSeleccionable>? AccionElementoMarcado { get; set; }
    public bool Libre { get; set; }
    public bool Seleccionando { get; set; }

    public bool Seleccionado
    {
        get => _seleccionado;
        // The callback runs on every set, even when the value does not change, and before the
        // change notification.
        set
        {
            _seleccionado = value;

            if (AccionElementoMarcado != null)
                AccionElementoMarcado(this);

            OnPropertyChanged(nameof(Seleccionado));
        }
    }
    #endregion

    #region Métodos
    #endregion
}
