using System.Diagnostics;
using Serilog;
using Serilog.Sinks.File;
using Serilog.Sinks.SystemConsole.Themes;

namespace PribeBex.Base.Log;

[DebuggerStepThrough]
public class LogHandler
{
#region Variables
    /// <summary>
    /// Constante del nombre de la carpeta utilizada para representar el nombre de PribeBex en la ruta de la carpeta Log.
    /// </summary>
    private const string PRIBEBEX = "PribeBex";
    private const string LOG = "Log";
    /// <summary>
    /// With the extension dot added, names end in "...txt", e.g. "Log..txt".
    /// </summary>
    private const string SUFIJO = "..txt";
    private const string OutputTemplate = "[{Timestamp:HH:mm:ss} {Level}] {Message:lj}{NewLine}{Exception}{NewLine}";
    private const string ExcepcionInterna = "Excepción Interna";
#endregion

#region Propiedades
    public enum LogType
    {
        General,
        Notify
    }
#endregion

#region Métodos
    /// <summary>
    /// Server setup: debug level, console plus a daily rolling file, framework namespaces cut to
    /// Warning.
    /// </summary>
    public static LoggerConfiguration DefaultSrvLoggerConfiguration(string nombreApp)
    {
        return new LoggerConfiguration()
            .MinimumLevel.Debug()
            .Enrich.FromLogContext()
            .MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Warning)
            .MinimumLevel.Override("System", Serilog.Events.LogEventLevel.Warning)
            .MinimumLevel.Override("Microsoft.AspNetCore.Authentication", Serilog.Events.LogEventLevel.Information)
            .WriteTo.Console(outputTemplate: OutputTemplate, theme: AnsiConsoleTheme.Sixteen)
            .WriteTo.File($"\\{LOG}\\{nombreApp}\\{nombreApp}{SUFIJO}",
                outputTemplate: OutputTemplate,
                rollingInterval: RollingInterval.Day,
                rollOnFileSizeLimit: true,
                fileSizeLimitBytes: 1024 * 1024 * 1024,
                retainedFileCountLimit: 31);
    }

    public static void IniciarSrvLogger(string nombreApp)
    {
        Serilog.Log.Logger = DefaultSrvLoggerConfiguration(nombreApp).CreateLogger();
    }

    /// <summary>
    /// Mobile setup writing to the given file; returns false and leaves the logger unchanged when
    /// the path is blank.
    /// </summary>
    public static bool IniciarLogEnDispositivoMovil(string file)
    {
        if (!string.IsNullOrWhiteSpace(file))
        {
            // Flushes to disk every second so entries survive an abrupt app stop.
            TimeSpan TIEMPO_ESPERA_LOG = new TimeSpan(0, 0, 1);
            Serilog.Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Verbose()
                .MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Warning)
                .Enrich.FromLogContext()
                .WriteTo
                .File(file,
                    retainedFileCountLimit: 22,
                    fileSizeLimitBytes: 1024 * 1024 * 1024,
                    outputTemplate:
                    "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                    rollingInterval: RollingInterval.Day,
                    encoding: System.Text.Encoding.UTF8,
                    flushToDiskInterval: TIEMPO_ESPERA_LOG
                ).CreateLogger();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Este metodo activa el log para la clase del proyecto
    /// </summary>
    /// <param name="instancia">Es la instancia de la clase para activar el log en su directorio</param>
    /// <returns>una bandera de que todo se ha creado correctamente</returns>
    public static bool IniciarLogClase(object instancia, string nombreCarpeta)
    {
        if (instancia != null)
        {
            // es el nombre de la clase a registrar
            var nombreArchivo = instancia.GetType().Name;
            return IniciarLogEnCarpetaLocalUsuario(nombreCarpeta, nombreArchivo);
        }

        return false;
    }

    /// <summary>
    /// Inicia el log en la carpeta %LOCALAPPDATA%-%PribeBex%-%nombreProducto%, asignando el nombre del archivo a partir del <c>nombreArchivo</c>.
    /// </summary>
    /// <param name="nombreProducto">Nombre del producto para definir la carpeta de destino.</param>
    /// <param name="nombreArchivo">Nombre del archivo sin su extensión, por defecto <c>Log</c>.</param>
    /// <returns>Indica si el log se inició correctamente.</returns>
    public static bool IniciarLogEnCarpetaLocalUsuario(string nombreProducto, string nombreArchivo = LOG)
    {
        if (!string.IsNullOrWhiteSpace(nombreProducto) && !string.IsNullOrWhiteSpace(nombreArchivo))
        {
            var local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create);
            // Default name gives "Log..txt"; any other, e.g. "Ventas", gives "Ventas.log..txt".
            var nombreArchivoConExtension = (nombreArchivo == LOG)
                ? $"{nombreArchivo}{SUFIJO}"
                : $"{nombreArchivo}.{LOG.ToLowerInvariant()}{SUFIJO}";
            // Final path, e.g. LocalAppData\PribeBex\Producto\Log\Ventas.log..txt.
            local = Path.Combine(local, PRIBEBEX, nombreProducto, LOG, nombreArchivoConExtension);

            Serilog.Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Information()
                .WriteTo
                .Console(
                    outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .WriteTo.File(local,
                    fileSizeLimitBytes: 1024 * 1024 * 1024,
                    outputTemplate:
                    "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                    rollingInterval: RollingInterval.Day,
                    rollOnFileSizeLimit: true,
                    retainedFileCountLimit: 31,
                    shared: true
                ).CreateLogger();
            return true;
        }

        return false;
    }

    public static void LogError(string message, Exception error)
    {
        // The level check skips the call when errors are filtered out.
        if (Serilog.Log.IsEnabled(Serilog.Events.LogEventLevel.Error))
        {
            Serilog.Log.Error(error, message);
        }
    }

    public static void LogError(string message, System.Security.Principal.IPrincipal user, Uri url, Exception error)
    {
        SetOptionalParametersOnLogger(user, url);

        LogError(message, error);
    }

    /// <summary>
    /// The type argument is not used in the logged output.
    /// </summary>
    public static void LogInfo(string message, LogType type = LogType.General)
    {
        if (Serilog.Log.IsEnabled(Serilog.Events.LogEventLevel.Information))
        {
            Serilog.Log.Information(message);
        }
    }

    public static void LogDebug(string message, LogType type = LogType.General)
    {
        if (Serilog.Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
        {
            Serilog.Log.Debug(message);
        }
    }

    /// <summary>
    ///     Log warning message
    /// </summary>
    /// <param name="message"></param>
    public static void LogWarning(string message, Exception error = null, LogType type = LogType.General)
    {
        if (Serilog.Log.IsEnabled(Serilog.Events.LogEventLevel.Warning))
        {
            Serilog.Log.Warning(error, message);
        }
    }

    /// <summary>
    ///     Log warning message
    /// </summary>
    /// <param name="message"></param>
    public static void LogWarning(string message, System.Security.Principal.IPrincipal user, Uri url, Exception error,
        LogType type = LogType.General)
    {
        SetOptionalParametersOnLogger(user, url);
        LogWarning(message, error, type);
    }

    private static void SetOptionalParametersOnLogger(System.Security.Principal.IPrincipal user, Uri url)
    {
    }


    /// <summary>
    /// Captura la excepcion y sus excepciones internas en un string
    /// </summary>
    /// <param name="ex"></param>
    /// <returns></returns>
    public static string? ExcepcionString(Exception? ex, bool placeholderNoEspecificado = false)
    {
        if (ex != null)
        {
            var error = new System.Text.StringBuilder();
            for (Exception? tmpError = ex; tmpError != null; tmpError = tmpError.InnerException) error.AppendLine(tmpError.Message);
            return error.ToString();
        }

        if (placeholderNoEspecificado) return Base.Res.Texto.ErrorNoEspecificado;
        return null;
    }
#endregion
}
