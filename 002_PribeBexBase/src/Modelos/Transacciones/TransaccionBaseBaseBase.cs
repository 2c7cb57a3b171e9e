/*
 * Abstract groundwork for transactions. The base class keeps the shared state a transaction screen
 * reads: profile, permissions, state, titles, correlatives, save errors and the concurrency
 * semaphore. It declares the lifecycle operations that subclasses implement, such as starting new,
 * saving as draft, pending or final, cancelling and reversing. Lists and the semaphore are created
 * lazily, so reading them never gives null. Setting Perfil copies its subject requirement, setting
 * EstadoActual fires an overridable hook, and setting UltimoError reports the exception. The
 * generic subclass adds a key object built on demand and loading from those keys.
 */
using System.Text.Json.Serialization;
using PribeBex.Base.Fichas.ElementosBusqueda;
using PribeBex.Base.Interfaces;
using PribeBex.Base.Modelos.DB;
using PribeBex.Base.Modelos.Fichas;
using PribeBex.Base.Modelos.Fichas.Campos;
using PribeBex.Base.Modelos.Usuarios;
using PribeBex.Base.Res;
using PribeBex.Base.Tipos;


namespace PribeBex.Base.Modelos.Transacciones;

public abstract class TransaccionBaseBaseBase : IProporcionaExcepcionManejada, IConsumeBaseDeDatos, IManejaListadoFichaCampos
{
    private ListadoFichaCampos _campos;
    private Exception _ultimoError;
    private List<InfoCorrelativoTransaccion> _correlativos;
    private SemaforoConcurrencia _semaforoConcurrencia;
    private PerfilTransaccion _perfil;
    private EstadoTransaccion _estadoActual;
    private List<String> _mensajesErrorGuardar;

    [JsonIgnore]
    public abstract ListadoBusquedaBaseBase ListadoBusquedaParaIniciarNuevo { get; }

    [JsonIgnore]
    public abstract ListadoBusquedaBaseBase ListadoBusquedaParaRevisar { get; }

    public PerfilTransaccion Perfil
    {
        get
        {
            return _perfil;
        }
        set
        {
            _perfil = value;
            // Each assignment overwrites RequiereSujeto with the profile's setting, so a value set
            // directly on RequiereSujeto beforehand is lost.
            this.RequiereSujeto = _perfil.RequiereSujetoParaIniciar;
        }
    }

    public PermisologiasTransaccion Permisos { get; set; }

    public UsuarioBase TransaccionRealizadaPor { get; set; }

    /// <summary>
    /// Built on first access, so ConcurrenciaOK can read HuboError before anything else has touched
    /// the semaphore.
    /// </summary>
    public SemaforoConcurrencia SemaforoConcurrencia => _semaforoConcurrencia ??= new SemaforoConcurrencia();

    public EstadoTransaccion EstadoActual
    {
        get
        {
            return _estadoActual;
        }
        set
        {
            _estadoActual = value;
            // The hook runs on every assignment, even when the new state equals the old one.
            this.AccionEstadoActualCambiado();
        }
    }

    public bool EstaEnDB { get; set; }

    public string ImprimirDocumento { get; set; }

    /// <summary>
    /// Created on first read, so callers can add save errors to it without a null check.
    /// </summary>
    public List<string> MensajesErrorGuardar => _mensajesErrorGuardar ??= new List<string>();

    public bool CargadoOk { get; set; }

    /// <summary>
    /// By default this passes for both drafts and final saves; overrides decide what paraBorrador
    /// changes.
    /// </summary>
    public virtual bool Verificar(bool paraBorrador = false)
    {
        return true;
    }

    public abstract void InicializarCampos();

    public ListadoFichaCampos Campos => _campos ??= new ListadoFichaCampos();

    public abstract void Limpiar();

    public abstract bool AbrirDesdeRevisar(ElementoBase elemento);

    public abstract bool Anular();

    public abstract bool EliminarBorrador();

    public abstract bool EliminarPendiente();

    public abstract bool Guardar(EstadoTransaccion nuevoEstado);

    public abstract bool GuardarBorrador();

    public abstract bool GuardarPendiente();

    public abstract bool IniciarNuevo(ElementoBase sujeto, bool esCopia);

    public abstract bool ReAbrir();

    public abstract bool Reversar();

    public abstract bool Validar();

    public string Titulo { get; set; }

    public string TituloSingular { get; set; }

    public string TituloSujeto { get; set; }

    public string TituloCrearNuevo { get; set; }

    public bool RequiereSujeto { get; set; }

    /// <summary>
    /// Defaults to true, so the feminine message texts are chosen unless a subclass sets this to
    /// false.
    /// </summary>
    public bool Femenino { get; set; } = true;

    public int? NumeroTransaccion { get; set; }

    public List<InfoCorrelativoTransaccion> Correlativos
    {
        get => _correlativos ??= new List<InfoCorrelativoTransaccion>();
        // Subclasses may replace the list; if they assign null, an empty list is created on the
        // next read.
        protected set => _correlativos = value;
    }

    public bool CorrelativosVisible
    {
        get
        {
            // Needs at least one correlative and a state that is neither the zero default nor
            // Nueva. For example, with two correlatives and state Nueva, this is false.
            return this.Correlativos.Any() && this.EstadoActual != 0 && this.EstadoActual != EstadoTransaccion.Nueva;
        }
    }

    [JsonIgnore]
    public Exception UltimoError
    {
        get => _ultimoError;
        set
        {
            _ultimoError = value;

            // The field is stored first, then every assignment, null included, is reported under a
            // fixed source name.
            ContenedorExcepcionManejadaLogger.ReportarExcepcionManejada(value, "TransaccionBaseBase");
        }
    }


    protected TransaccionBaseBaseBase()
    {
    }

    /// <summary>
    /// Chooses the feminine or masculine set by Femenino. Any state other than Valida, Borrador,
    /// Reversada or Anulada falls back to the generic saved wording.
    /// </summary>
    public static string MensajeAccionRealizadaTransaccion(TransaccionBaseBaseBase transaccion)
    {
        if (transaccion.Femenino)
        {
            switch (transaccion.EstadoActual)
            {
                case EstadoTransaccion.Valida:
                    return Texto.AccionTransaccionValidaFemenino;
                case EstadoTransaccion.Borrador:
                    return Texto.AccionTransaccionBorradorFemenino;
                case EstadoTransaccion.Reversada:
                    return Texto.AccionTransaccionReversadaFemenino;
                case EstadoTransaccion.Anulada:
                    return Texto.AccionTransaccionAnuladaFemenino;
                default:
                    return Texto.AccionTransaccionGuardadaFemenino;
            }
        }
        else
        {
            switch (transaccion.EstadoActual)
            {
                case EstadoTransaccion.Valida:
                    return Texto.AccionTransaccionValidaMasculino;
                case EstadoTransaccion.Borrador:
                    return Texto.AccionTransaccionBorradorMasculino;
                case EstadoTransaccion.Reversada:
                    return Texto.AccionTransaccionReversadaMasculino;
                case EstadoTransaccion.Anulada:
                    return Texto.AccionTransaccionAnuladaMasculino;
                default:
                    return Texto.AccionTransaccionGuardadaMasculino;
            }
        }
    }

    /// <summary>
    /// Passes the singular title as argument 0, the number as argument 1 (a null number formats as
    /// empty text) and the action wording as argument 2 to the gendered template.
    /// </summary>
    public static string MensajeExitoAccionTransaccion(TransaccionBaseBaseBase transaccion)
    {
        if (transaccion.Femenino)
            return String.Format(Texto.AccionTransaccionFemenino, transaccion.TituloSingular, transaccion.NumeroTransaccion,
                TransaccionBaseBaseBase.MensajeAccionRealizadaTransaccion(transaccion));
        else
            return String.Format(Texto.AccionTransaccionMasculino, transaccion.TituloSingular, transaccion.NumeroTransaccion,
                TransaccionBaseBaseBase.MensajeAccionRealizadaTransaccion(transaccion));
    }

    public virtual void AccionEstadoActualCambiado()
    {
    }


    public bool Blanquear()
    {
        // Returns true whatever Limpiar did.
        this.Limpiar();

        return true;
    }

    public bool ConcurrenciaOK()
    {
        return !SemaforoConcurrencia.HuboError;
    }

    protected void InicializarCorrelativos()
    {
        // Clears the existing list in place, so any reference already taken through Correlativos
        // sees the emptied list.
        this.Correlativos.Clear();
    }
}

public abstract class TransaccionBaseBase<TEntidadEncabezado, TClave> : TransaccionBaseBaseBase, IConsumeTransaccionDB<TClave>
    where TClave : PribeBex.Base.Fichas.ListadosRapidos.Claves.ClaveBase, new()
{
    private TClave _clavesTransaccion;

    public TClave ClavesTransaccion
    {
        get => _clavesTransaccion ??= new TClave();
        // Assigning null makes the next read create a fresh empty key object.
        set => _clavesTransaccion = value;
    }

    public abstract bool CargarDesdeClaves(TClave Claves);
}
