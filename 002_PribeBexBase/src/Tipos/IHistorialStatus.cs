/*
 * Keeps a status history, with its current entry and flags for the current status's kind. The
 * struct and IConvertible constraint admits enum status types.
 */
using System;
using System.Collections.ObjectModel;

namespace PribeBex.Base.Tipos
{
    public interface IHistorialStatus<T> where T : struct, IConvertible
    {
        ObservableCollection<Status<T>> Historial { get; set; }

        Status<T> StatusActual { get; }

        bool StatusEsRespuesta { get; }
        bool StatusEstaDiferido { get; }
        bool StatusEsNuevo { get; }
        bool StatusEsRecibido { get; }
        bool StatusEsRespuestaAprobado { get; }
        bool StatusEsRespuestaRechazado { get; }
    }
}
