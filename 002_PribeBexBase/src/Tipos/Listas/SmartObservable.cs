/*
 * Refills the collection in place with the items of lista that pass criterioFiltro, in their
 * order. Existing slots are overwritten, extra items appended and surplus tail items removed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PribeBex.Base.Tipos.Listas;

public class SmartObservable<T> : ObservableCollection<T>
{
    public void EstablecerLista(List<T> lista, System.Func<T, bool> criterioFiltro)
    {
        int Indice = -1;
        int ultimo = base.Count - 1;
        foreach (var item in lista)
        {
            if (criterioFiltro(item))
            {
                Indice++;
                if (Indice > ultimo)
                {
                    Add(item);
                    ultimo += 1;
                }
                else
                {
                    this.SetItem(Indice, item);
                }
            }
        }
        // Removing from the end keeps the lower indices valid. With 5 old items and 2 passing,
        // indices 4, 3 and 2 go.
        for (var i = ultimo; i > Indice; i--)
        {
            this.RemoveAt(i);
        }
    }
}
