/*
 * User base that exposes login, full name and an authentication error message through protected
 * fields that subclasses fill. Reading Autenticado calls the overridable VentanaLogin while the
 * flag is false and then rereads it, so a subclass can authenticate on demand. Because the flag
 * starts as true, the base class never prompts. Subclasses raise UsuarioAutenticado through
 * LanzarEventoUsuarioAutenticado.
 */
using System.Text.Json.Serialization;
using PribeBex.Base.Interfaces;

namespace PribeBex.Base.Modelos.Usuarios;

public class UsuarioBase : IProporcionaExcepcionManejada
{
    public delegate void UsuarioAutenticadoEventHandler(object sender, EventArgs e);

    protected string _login;
    protected string _MensajeErrorAutenticacion;
    protected string _nombreCompleto;
    private Exception _ultimoError;

    [JsonIgnore]
    public bool Autenticado
    {
        get
        {
            if (!_autenticado)
            {
                this.VentanaLogin();
            }

            return _autenticado;
        }
    }
    public string Login => _login;

    public string MensajeErrorAutenticacion => _MensajeErrorAutenticacion;

    public string NombreCompleto => _nombreCompleto;

    /// <summary>
    /// A full name N and a login L give "N (L)"; a null part prints as empty.
    /// </summary>
    public string NombreCompletoLogin => string.Format("{0} ({1})", _nombreCompleto, _login);

    [JsonIgnore]
    public Exception UltimoError
    {
        get => _ultimoError;
        set
        {
            // Reports before storing, unlike the transaction base, which stores first.
            ContenedorExcepcionManejadaLogger.ReportarExcepcionManejada(value, this.GetType().ToString());

            _ultimoError = value;
        }
    }

    /// <summary>Evento lanzado al autenticarse el usuario</summary>
    public event UsuarioAutenticadoEventHandler UsuarioAutenticado;

    protected void LanzarEventoUsuarioAutenticado()
    {
        UsuarioAutenticado?.Invoke(this, new EventArgs());
    }

    protected virtual void VentanaLogin()
    {
    }

    protected bool _autenticado = true;
}
