/*
 * Contract for a transaction record that moves through the EstadoTransaccion states. It is loaded
 * by key, and each state change is persisted by its own method. It carries a profile, permissions,
 * the user who performed it and a concurrency semaphore.
 */
using PribeBex.Base.Fichas.ListadosRapidos.Claves;
using PribeBex.Base.Modelos.Usuarios;
using PribeBex.Base.Tipos;

namespace PribeBex.Base.Modelos.DB
{
    public interface IConsumeTransaccionDB<TClave> where TClave : ClaveBase
    {
        PerfilTransaccion Perfil { get; set; }
        PermisologiasTransaccion Permisos { get; set; }
        TClave ClavesTransaccion { get; set; }
        UsuarioBase TransaccionRealizadaPor { get; set; }
        SemaforoConcurrencia SemaforoConcurrencia { get; }
        EstadoTransaccion EstadoActual { get; set; }
        bool EstaEnDB { get; set; }

        bool CargarDesdeClaves(TClave Claves);
        /// <summary>
        /// Persists the transaction in the given target state. The named methods below cover
        /// specific transitions.
        /// </summary>
        bool Guardar(EstadoTransaccion nuevoEstado);
        bool GuardarPendiente();
        bool EliminarPendiente();
        bool EliminarBorrador();
        bool GuardarBorrador();
        bool Validar();
        bool Reversar();
        bool Anular();
        bool ReAbrir();
        /// <summary>
        /// Whether the concurrency semaphore still permits saving.
        /// </summary>
        bool ConcurrenciaOK();
        bool Blanquear();
    }
}
