/*
 * Records a status of enum type T with who set it, when it was set (creation time by default) and
 * comments. ToString and Descripcion give the enum name and date, and add "por" with the author
 * only when StatusPor is not blank. GetEnumName throws for a T that is not an enum.
 */
using System;

namespace PribeBex.Base.Tipos;

public class Status<T> where T : struct,IConvertible
{
    public T StatusActual { get; set; }
    public string StatusPor { get; set; }
    public DateTime Fecha { get; set; } = DateTime.Now;
    public string Comentarios { get; set; }
    public string Descripcion
    {
        get
        {
            return this.ToString();
        }
    }

    public override string ToString()
    {
        string DescripcionStatus = typeof(T).GetEnumName(StatusActual);
        return string.Format((string.IsNullOrWhiteSpace(this.StatusPor) ? "{0} el {2:ddd d-MMM h:mmtt}" : "{0} por {1} el {2:ddd d-MMM h:mmtt}"), DescripcionStatus, this.StatusPor, this.Fecha);
    }
}
