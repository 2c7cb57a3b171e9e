/*
 * Keeps a display title showing a collection's row count, such as "Lista (3)" with the default
 * format. The handler is subscribed to collections, and each change event copies the sender's
 * Count into TotalRenglones, which rebuilds Titulo through FormatoTitulo. ColeccionCambiada moves
 * the subscription when a watched collection is replaced, and NuevaColeccion creates a collection
 * that is already watched.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PribeBex.Base.Tipos.Listas;


public class TituloLista : ObservableObject
{
    private int _totalRenglones;
    private string _formatoTitulo;
    private string _titulo;

    public int TotalRenglones
    {
        get
        {
            return _totalRenglones;
        }
        set
        {
            SetProperty(ref _totalRenglones, value);
            // The title is rebuilt on every set, even when SetProperty finds the value unchanged.
            ActualizarTitulo();
        }
    }

    public string FormatoTitulo
    {
        get
        {
            // A null format falls back to the default and stores it, so setting null reverts to
            // the default on the next read.
            return _formatoTitulo ?? (_formatoTitulo = "Lista ({0})");
        }
        set
        {
            SetProperty(ref _formatoTitulo, value);
            ActualizarTitulo();
        }
    }

    public string Titulo
    {
        get
        {
            return _titulo;
        }
        set
        {
            SetProperty(ref _titulo, value);
        }

    }

    private void ActualizarTitulo()
    {
        Titulo = String.Format(FormatoTitulo, _totalRenglones);
    }

    private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        ICollection coleccion = sender as ICollection;
        // A sender that is not an ICollection sets the count to 0.
        if (coleccion != null)
        {
            TotalRenglones = coleccion.Count;
        }
        else
        {
            TotalRenglones = 0;
        }

    }
    public void SuscribirCollectionChanged(INotifyCollectionChanged lista)
    {
        lista.CollectionChanged += CollectionChanged;
    }

    public void ColeccionCambiada<T>(T anterior, T nuevo) where T : INotifyCollectionChanged
    {
        // The same instance, or both null, means no change. Otherwise the old collection loses the
        // handler before the new one gains it. The count is not recomputed here; it follows the
        // new collection's next change event.
        if (object.Equals(anterior, nuevo))
        {
            return;
        }
        INotifyCollectionChanged start = anterior;
        if (start != null)
        {
            DesuscribirCollectionChanged(start);
        }
        INotifyCollectionChanged end = nuevo;
        if (end != null)
        {
            SuscribirCollectionChanged(end);
        }
    }

    public void DesuscribirCollectionChanged(INotifyCollectionChanged lista)
    {
        lista.CollectionChanged -= CollectionChanged;
    }

    public ObservableCollection<T> NuevaColeccion<T>()
    {
        ObservableCollection<T> nuevaLista = [];
        SuscribirCollectionChanged(nuevaLista);
        return nuevaLista;
    }
}
