/*
 * A queue entry that is ready only while no result is recorded and its printer has both a document
 * and a printer path.
 */
namespace PribeBex.Base.Utils.RawPrint
{
    public class PosicionColaRawPrinter
    {
        public IRawPrinter Printer { get; set; }

        public bool? Exito { get; set; }

        public bool Listo
        {
            get
            {
                return !this.Exito.HasValue && this.Printer != null && this.Printer.Documento != null
                       && this.Printer.RutaImpresora != null;
            }
        }
    }
}
