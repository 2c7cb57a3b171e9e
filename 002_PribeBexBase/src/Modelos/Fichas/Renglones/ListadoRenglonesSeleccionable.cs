/*
 * Keeps a list of selectable rows and an observable collection of the selected ones.
 * AccionElementoMarcado adds a marked row to that collection and removes an unmarked one. With
 * multi-selection off, the marked row becomes the only selected one and every other row is
 * unmarked.
 */
using System.Collections.ObjectModel;
using PribeBex.Base.Interfaces;
using PribeBex.Base.Modelos.DB;

namespace PribeBex.Base.Modelos.Fichas.Renglones;

public class ListadoRenglonesSeleccionable<T> : IConsumeBaseDeDatos, IProporcionaExcepcionManejada
 where T : RenglonSeleccionable
{
    #region Variables
    protected List<T> _listado;
    private ObservableCollection<T> _listadoSeleccionado;
    protected Exception? _ultimoError;
    #endregion

    #region Propiedades
    public List<T> Listado => _listado;

    public ObservableCollection<T> ListadoSeleccionado
    {
        // Created empty on first read, so callers never see null.
        get => _listadoSeleccionado ??= [];
    }
    public bool CargadoOk { get; set; }
    public Exception? UltimoError
    {
        get => _ultimoError;
        set
        {
            _ultimoError = value;
            ContenedorExcepcionManejadaLogger.ReportarExcepcionManejada(value, "Listado Renglones Seleccionables");
        }
    }
    #endregion

    #region Métodos


    /// <summary>
    /// Only unmarks rows; the collection shrinks only through each row's own callback.
    /// </summary>
    public void Limpiar()
    {
        Listado.ForEach(x =>
        {
            if (x.Seleccionado)
                x.Seleccionado = false;
        });
    }

    protected void AccionElementoMarcado(RenglonSeleccionable Elemento)
    {
        if (Elemento != null)
            if (Elemento.Seleccionado)
            {
                if (!_permiteMultiSeleccion)
                {
                    // Seleccionando shields this row from the unmarking pass below. Without it,
                    // the row would unmark itself.
                    Elemento.Seleccionando = true;
                    ListadoSeleccionado.Clear();
                }

                // Skips rows already present, so marking the same row twice adds it once.
                if (!ListadoSeleccionado.Contains((T)Elemento))
                    ListadoSeleccionado.Add((T)Elemento);

                if (!_permiteMultiSeleccion)
                {
                    // Setting Seleccionado to false runs each row's callback. When that callback
                    // points here, it re-enters and removes the row from the collection.
                    Listado.Where(x => x.Seleccionando == false).ToList().ForEach(s =>
                    {
                        s.Seleccionado = false;
                    });

                    Elemento.Seleccionando = false;
                }
            }
            else
            {
                ListadoSeleccionado.Remove((T)Elemento);
            }
    }

    /// <summary>
    /// True by default; when false, marking a row leaves only that row selected.
    /// </summary>
    protected bool _permiteMultiSeleccion = true;


    #endregion
}
