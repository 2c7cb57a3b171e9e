/*
 * Carries the outcome of an activation attempt: a success flag, the server's reply text, and a
 * manual-activation flag that starts as true.
 */
namespace PribeBex.Base.Licenciamiento;

public class ResultadoActivacion
{
    #region Variables
    #endregion

    #region Propiedades
    public bool RequiereActivacionManual { get; set; } = true;
    public bool Resultado { get; set; }
    public string? RespuestaServidor { get; set; }
    #endregion

    #region Métodos
    #endregion
}
