using Microsoft.Extensions.Configuration;

namespace PribeBex.Srv
{
    public static class LineaDeComandos
    {
        /// <summary>The command line's "--conexion" argument names a connection string that replaces the settings'.</summary>
        public const string ArgumentoConexion = "conexion";

        /// <summary>The connection string given on the command line (--conexion "..."), else ConnectionStrings:{nombre}.</summary>
        public static string ObtenerConnectionString(IConfiguration configuracion, string[] args, string nombre)
        {
            var deLineaDeComandos = new ConfigurationBuilder().AddCommandLine(args ?? []).Build()[ArgumentoConexion];
            return string.IsNullOrWhiteSpace(deLineaDeComandos) ? configuracion.GetConnectionString(nombre) : deLineaDeComandos;
        }

        /// <summary>A connection string given on the command line is written over ConnectionStrings:DefaultConnection.</summary>
        public static void ConfigurarConexionEnAppSettings(ConfigurationManager configuracion)
        {
            var deLineaDeComandos = configuracion[ArgumentoConexion];
            if (!string.IsNullOrWhiteSpace(deLineaDeComandos))
                configuracion["ConnectionStrings:DefaultConnection"] = deLineaDeComandos;
        }
    }
}
