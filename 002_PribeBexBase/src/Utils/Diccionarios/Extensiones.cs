/*
 * Turns any object into a name-to-value dictionary by reading each of its public properties
 * through reflection. A null property value is stored as string.Empty, so the dictionary holds no
 * nulls.
 */
using System.Collections.Generic;

namespace PribeBex.Base.Utils.Diccionarios;

public static class Extensiones
{
    public static Dictionary<string, object> ADiccionario(this object objeto)
    {
        Dictionary<string, object> diccionario = new Dictionary<string, object>();
        foreach (var entry in objeto.GetType().GetProperties())
        {
            string key = entry.Name;
            var value = objeto.GetType().GetProperty(key).GetValue(objeto, null);
            if (value is not null)
            {
                diccionario.Add(key, value);
            }
            else
            {
                diccionario.Add(key, string.Empty);
            }
        }
        return diccionario;
    }
}
