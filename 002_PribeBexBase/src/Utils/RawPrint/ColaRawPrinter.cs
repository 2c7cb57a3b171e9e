using System.Collections.Generic;
using System.Threading.Tasks;

namespace PribeBex.Base.Utils.RawPrint;

/// <summary>
/// Cola de documentos RawPrinter para impresión
/// Servirá para imprimr en ráfaga, a traves de diferentes workers.
/// </summary>
public class ColaRawPrinter
{
    /// <summary>
    /// Created on first use through Cola.
    /// </summary>
    private List<PosicionColaRawPrinter> cola;

    private List<PosicionColaRawPrinter> Cola => cola ?? (cola = new List<PosicionColaRawPrinter>());


    public void Agregar(List<IRawPrinter>? lista)
    {
        lista?.ForEach(l => Cola.Add(new PosicionColaRawPrinter { Printer = l }));
    }

    /// <summary>
    /// Añadir directamente un rawPrinter a la cola
    /// </summary>
    /// <param name="rawPrinter">RawPrinter a añadir</param>
    public void Agregar(IRawPrinter rawPrinter)
    {
        Cola.Add(new PosicionColaRawPrinter {Printer = rawPrinter});
    }

    /// <summary>
    /// Runs the positions one after another, awaiting each print before the next, and skips every
    /// position whose Listo is false.
    /// </summary>
    public async Task Procesar()
    {
        foreach (var pos in Cola)
            if (pos.Listo)
                pos.Exito = await pos.Printer.Impresion();
    }
}
