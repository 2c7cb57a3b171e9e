/*
 * Sends raw text to a printer. One overload takes the printer and document, the other uses the
 * properties.
 */
using System.Threading.Tasks;

namespace PribeBex.Base.Utils.RawPrint;

public interface IRawPrinter
{
    string RutaImpresora { get; set; }
    DocumentoTextoRaw Documento { get; set; }
    Task<bool> Impresion(string printerAddress, DocumentoTextoRaw documento);
    Task<bool> Impresion();
}
