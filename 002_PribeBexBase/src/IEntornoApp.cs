using PribeBex.Base.Licenciamiento;
using PribeBex.Base.UI.Interacciones;

namespace PribeBex.Base
{
    public interface IEntornoApp
    {
        /// <summary>
        /// Bandera para indicar si el Sistema esta en modo silencioso (desprovisto de Ventanas y/o Interacciones con el Usuario) en tal caso debe limitarse solo a leer las Ordenes del Servicio-Archivo
        /// </summary>
        bool Silencioso { get; }

        /// <summary>
        /// Whether the application runs under a mutex.
        /// </summary>
        bool ConMutex { get; }

        string Modulo { get; }

        string NombreProducto { get; }

        string NombreProductoVersion { get;}

        /// <summary>
        /// When true the license key A must be supplied.
        /// </summary>
        bool RequiereClaveA { get; }

        /// <summary>
        /// <para>
        /// Provee las funciones y mensajes acordes con la Interfaz de Usuario de forma tal que la lógica de Negocio no es afectada
        /// Un valor NULL indica que se esta en modo Consola aunque no es recomendable esta condición respetar (IsNothing)
        /// </para>
        /// <para>
        /// Provides the functions and messages according to the User Interface so that the Business logic is not affected, a NULL value indicates console mode,
        /// this condition should be respected (IsNothing)
        /// </para>
        /// </summary>
        InteraccionUsuario InteraccionUsuario { get; set; }

        /// <summary>
        /// True when running as a service; user interaction is then not expected.
        /// </summary>
        bool EsServicio { get; }

        InfoEnsamblado InfoEjecutable { get; }
    }
}
