/*
 * Turns a template or plain text into byte lines for a raw printer, using Emulacion to replace
 * tags with printer sequences. Each Cargar overload fills the header, detail and footer lists.
 * Each entry is one line that Emulacion.Sustituir has already converted, with a line feed at its
 * end. Cargar then calls Paginar to join the lists into Paginas. Paginas is null until the first
 * Cargar, so NumeroPaginas reports 0 before that.
 */
using System.Collections.Generic;
using System.Linq;
using PribeBex.Base.Utils.Texto;

namespace PribeBex.Base.Utils.RawPrint;

/// <summary>
/// Documento texto raw cargado a bioteclados para impresión
/// </summary>
public class DocumentoTextoRaw
{
    #region Secuencias (encabezado - detalle - pie - etc)

    public string NombreDocumento { get; set; } = "Documento Syretro";

    private List<byte[]> detalle;
    private readonly DimensionesPaginaDocumentoTextoRaw dimensiones;
    private List<byte[]> encabezado;
    private List<byte[]> pie;

    public DocumentoTextoRaw(EmulacionImpresionBase emulacion, DimensionesPaginaDocumentoTextoRaw dimensiones)
    {
        Emulacion = emulacion;
        this.dimensiones = dimensiones;
    }


    public EmulacionImpresionBase Emulacion { get; }


    /// <summary>
    /// Envuelve en sus propias secuencias usando la sustitución.
    /// </summary>
    /// <returns></returns>
    public List<List<byte[]>> Paginas { get; private set; }

    public int NumeroPaginas
    {
        get
        {
            if (Paginas == null) return 0;

            return Paginas.Count;
        }
    }

    #endregion


    /// <summary>
    /// Procesar must run before Valido is read. When the template is not valid, this returns false
    /// and leaves the previous sections and Paginas as they were.
    /// </summary>
    public bool Cargar(ImpresionTextoPlantilla impresionTextoPlantilla)
    {
        impresionTextoPlantilla.Procesar();
        if (impresionTextoPlantilla.Valido)
        {
            encabezado = new List<byte[]> {Emulacion.Sustituir("<inicializar>")};
            encabezado.AddRange(ParseLineasImpresionPlantilla(impresionTextoPlantilla.LipEncabezado));

            detalle = ParseLineasImpresionPlantilla(impresionTextoPlantilla.LipDetalles);

            pie = ParseLineasImpresionPlantilla(impresionTextoPlantilla.LipPie);
            Paginar();
            return true;
        }

        return false;
    }

    public bool Cargar(TextoPlano textoPlano)
    {
        encabezado = new List<byte[]> {Emulacion.Sustituir("<inicializar>")};

        // This footer gives five line feeds from the br tags, then the cortarpapel sequence, then
        // the line feed that Sustituir adds after every line.
        pie = new List<byte[]> {Emulacion.Sustituir("<br><br><br><br><br><cortarpapel>")};

        detalle = textoPlano.TotalLineas().Select(s => Emulacion.Sustituir(s)).ToList();
        Paginar();
        return true;
    }

    private void Paginar()
    {
        Paginas = new List<List<byte[]>>();

        // Only the paper roll layout builds a page, putting every section into one page in header,
        // detail, footer order. Otherwise Paginas stays empty and NumeroPaginas is 0.
        if (dimensiones.EsRolloPapel)
        {
            var nuevaPagina = new List<byte[]>();

            if (encabezado != null) nuevaPagina.AddRange(encabezado);
            if (detalle != null) nuevaPagina.AddRange(detalle);
            if (pie != null) nuevaPagina.AddRange(pie);

            if (nuevaPagina.Any()) Paginas.Add(nuevaPagina);
        }
    }

    private List<byte[]> ParseLineasImpresionPlantilla(LineasImpresionPlantilla lineasImpresionPlantilla)
    {
        if (lineasImpresionPlantilla != null)
        {
            // Conditionals are cleared with this emulation before LineasAImprimir is read. A null
            // section returns null, and Paginar skips it.
            lineasImpresionPlantilla.LimpiarCondicionales(Emulacion);

            return lineasImpresionPlantilla.LineasAImprimir().Select(l => Emulacion.Sustituir(l.Linea)).ToList();
        }

        return null;
    }
}
