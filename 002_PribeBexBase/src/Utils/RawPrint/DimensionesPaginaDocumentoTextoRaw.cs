namespace PribeBex.Base.Utils.RawPrint;

/// <summary>
/// Dimensiones de la página de plantilla
/// </summary>
public class DimensionesPaginaDocumentoTextoRaw
{
    /// <summary>
    /// Es rollo de papel, acabado no alto
    /// </summary>
    public bool EsRolloPapel { get; set; } = true;
}
