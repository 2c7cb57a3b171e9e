/*
 * Checks how plain-text tickets are laid out, how their markup is output, and how tagged text and
 * templates are turned into printer bytes. Every check compares exact strings or bytes.
 */
using System.Text;
using PribeBex.Base.Tipos;
using PribeBex.Base.Utils.RawPrint;
using PribeBex.Base.Utils.Texto;
using Xunit;

namespace Tests.PribeBexBase;

public class RawPrintTests
{
    [Fact]
    public void TicketDeTextoPlanoConMontos()
    {
        var ticket = new TextoPlano(30);
        ticket.Lineas.Add(new TextoPlanoLinea("TIENDA", AlineacionTexto.Centro, false, null));
        ticket.Lineas.Add(new TextoPlanoLinea(true));
        ticket.Lineas.Add(new TextoPlanoLinea("Cafe", 2.5m));
        ticket.Lineas.Add(new TextoPlanoLinea("Pan dulce", 12m) { EsTotal = true });
        // At width 30, TIENDA gets 12 spaces on each side. Amount lines right-align the label to
        // end at column 22, then add " : " and a five-wide amount. EsTotal puts a rule of dashes
        // over the amount column above its line.
        Assert.Equal([
            "            TIENDA            ",
            "------------------------------",
            "                  Cafe :  2.50",
            "                         -----",
            "             Pan dulce : 12.00"], ticket.TotalLineas());

        var firma = new TextoPlano(30);
        firma.Lineas.Add(new TextoPlanoLinea(null, "b") { Etiqueta = "Firma & sello" });
        // With markup turned on, the tag wraps the label and & is escaped.
        Assert.Equal(["<b>Firma &amp; sello</b>"], firma.TotalLineas(true));
    }

    [Fact]
    public void PlantillaSustituidaEnBytesEscPos()
    {
        var escPos = new EmulacionImpresionEscPos();
        Assert.Equal([0x1B, 0x45, 1, (byte)'H', (byte)'o', 0x1B, 0x45, 0, 0x0A], escPos.Sustituir("<b>Ho</b>"));
        Assert.Equal([0x81, 0xA4, 0x0A], escPos.Sustituir("üñ"));

        var plantilla = new ImpresionTextoPlantilla("<enc_i>Cliente: <ct Nombre 6 i><br></enc_i><detalle><ct Nombre><br></detalle><pie_i>Fin</pie_i>", [new { Nombre = "Ana" }]);
        var documento = new DocumentoTextoRaw(escPos, new DimensionesPaginaDocumentoTextoRaw());
        Assert.True(documento.Cargar(plantilla));
        var bytes = documento.Paginas.Single().SelectMany(b => b).ToArray();
        // Latin1 maps each byte to exactly one character. The field padded to six shows as the
        // three-letter name followed by three spaces.
        Assert.Equal("\u001b@\nCliente: Ana   \n\nAna\n\nFin\n", Encoding.Latin1.GetString(bytes));
    }
}
