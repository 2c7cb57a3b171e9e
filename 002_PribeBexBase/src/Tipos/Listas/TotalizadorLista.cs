/*
 * Maintains a decimal Total over a collection, using a function supplied by the caller that gives
 * each element's share. Refrescar recomputes the sum from scratch on a pool task. The
 * CollectionChanged handler, once subscribed, instead adjusts Total by the values of the items
 * added, removed or replaced. ColeccionCambiada moves the handler from an old collection to a new
 * one, and NuevaColeccion returns a collection that is already watched. Without a total function,
 * neither path changes Total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;


namespace PribeBex.Base.Tipos.Listas;


public class TotalizadorLista<TElementoLista> : ObservableObject
{
    private decimal _total;
    /// <summary>
    /// Maps an element to its contribution to Total. It is null when the parameterless constructor
    /// is used.
    /// </summary>
    readonly System.Func<TElementoLista, decimal> funcionCampoTotal;

    /// <summary>
    /// Leaves the total function null, so Total only changes when it is set directly.
    /// </summary>
    public TotalizadorLista()
    {
        
    }

    public TotalizadorLista(System.Func<TElementoLista, decimal> funcionTotalizar)
    {
        funcionCampoTotal = funcionTotalizar;
    }

    public decimal Total
    {
        get
        {
            return _total;
        }
        set
        {
            SetProperty(ref _total, value);
        }
    }

    /// <summary>
    /// The sum is taken over a copy of the list; without a total function, as in CollectionChanged,
    /// the total is left alone.
    /// </summary>
    public Task Refrescar(ICollection<TElementoLista> lista)
    {
        // The task completes after Total is set, so awaiting it before reading Total gives the new
        // sum. PropertyChanged is raised on the pool thread.
        return Task.Run(() =>
        {
            if (funcionCampoTotal == null) return;
            decimal nuevoTotal = 0;
            lista.ToList().ForEach(e => nuevoTotal += funcionCampoTotal(e));
            Total = nuevoTotal;
        });
    }


    /// <summary>
    /// The sum is updated incrementally from the current Total, so it matches the collection only
    /// if Total already did when the subscription began; calling Refrescar first establishes that.
    /// </summary>
    private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {

        // Events from any sender other than an ObservableCollection<TElementoLista> are ignored,
        // including collections from NuevaColeccion made with another type argument.
        if (sender is ObservableCollection<TElementoLista>)
        {
            if (funcionCampoTotal != null)
            {
                decimal nuevoTotal = Total;
                IEnumerator enumerador = null;
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Remove:
                        enumerador = e.OldItems.GetEnumerator();
                        while (enumerador.MoveNext())
                        {
                            TElementoLista item = (TElementoLista)enumerador.Current;
                            nuevoTotal -= funcionCampoTotal(item);
                        }
                        break;
                    case NotifyCollectionChangedAction.Add:
                        enumerador = e.NewItems.GetEnumerator();
                        while (enumerador.MoveNext())
                        {
                            TElementoLista item = (TElementoLista)enumerador.Current;
                            nuevoTotal += funcionCampoTotal(item);
                        }
                        break;
                    // A replacement swaps one value for another: Total 50, with an item worth 10
                    // replaced by one worth 25, becomes 65.
                    case NotifyCollectionChangedAction.Replace:
                        enumerador = e.OldItems.GetEnumerator();
                        while (enumerador.MoveNext())
                        {
                            TElementoLista item = (TElementoLista)enumerador.Current;
                            nuevoTotal -= funcionCampoTotal(item);
                        }
                        enumerador = e.NewItems.GetEnumerator();
                        while (enumerador.MoveNext())
                        {
                            TElementoLista item = (TElementoLista)enumerador.Current;
                            nuevoTotal += funcionCampoTotal(item);
                        }
                        break;
                    // Reset, which Clear raises on an ObservableCollection, carries no old items,
                    // so the total is zeroed. Move and any other action leave it as it is.
                    case NotifyCollectionChangedAction.Reset:
                        nuevoTotal = 0;
                        break;
                    default:
                        break;
                }
                Total = nuevoTotal;
            }
        }
    }

    public void SuscribirCollectionChanged(INotifyCollectionChanged lista)
    {
        lista.CollectionChanged += CollectionChanged;
    }

    /// <summary>
    /// Equal arguments do nothing. Total is not recomputed for the new collection here; Refrescar
    /// does that.
    /// </summary>
    public void ColeccionCambiada<TColeccion>(TColeccion anterior, TColeccion nuevo) where TColeccion : INotifyCollectionChanged
    {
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
