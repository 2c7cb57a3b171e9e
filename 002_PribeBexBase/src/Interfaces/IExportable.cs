/*
 * Contract for objects that export to or import from a file. The int format code selects the file
 * format, and the flags gate which direction and which record states are allowed.
 */
namespace PribeBex.Base.Interfaces;

public interface IExportable
{
    bool HabilitadoExportar { get; set; }
    bool HabilitadoImportar { get; set; }
    bool PuedeImportarDesdeRegistroNuevo { get; set; }
    bool PuedeImportarDesdeRegistroExistente { get; set; }
    bool Exportar(int Formato, string NombreArchivo);
    bool Importar(int formato, string nombreArchivo);
}
