// Stand-in for a raw printer, a device this machine lacks: an IRawPrinter that writes every page's
// bytes, in order, to the path in RutaImpresora (a file, or a printer's device file).
using PribeBex.Base.Log;
using PribeBex.Base.Utils.RawPrint;

namespace Stubs.RawPrinter;

public class ImpresoraArchivo : IRawPrinter
{
    public string RutaImpresora { get; set; }

    public DocumentoTextoRaw Documento { get; set; }

    public Task<bool> Impresion() => Impresion(RutaImpresora, Documento);

    /// <summary>False on a write error or when the document has no pages.</summary>
    public async Task<bool> Impresion(string printerAddress, DocumentoTextoRaw documento)
    {
        if (documento == null || documento.NumeroPaginas == 0) return false;
        try
        {
            await using var salida = new FileStream(printerAddress, FileMode.Append, FileAccess.Write);
            foreach (var bytes in documento.Paginas.SelectMany(pagina => pagina))
                await salida.WriteAsync(bytes);
            return true;
        }
        catch (Exception ex)
        {
            LogHandler.LogError($"Error al imprimir en {printerAddress}", ex);
            return false;
        }
    }
}
