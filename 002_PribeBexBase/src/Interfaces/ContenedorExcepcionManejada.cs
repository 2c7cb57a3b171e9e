/*
 * Holds the most recent exception and reports the message of its innermost cause. Each read of
 * MensajeDetalladoExcepcion walks the stored exception's InnerException chain, so later
 * assignments to UltimoError are reflected.
 */
using System;

namespace PribeBex.Base.Interfaces
{
public class ContenedorExcepcionManejada: IProporcionaExcepcionManejada
{
    #region Variables
    Exception _ultimoError;
    #endregion

    #region Propiedades
    public string MensajeDetalladoExcepcion
    {
        get
        {
            var exceptionDetallada = ExcepcionDetallada();
            if (exceptionDetallada != null)
                return exceptionDetallada.Message;

            return null;
        }
    }
    public virtual Exception UltimoError
    {
        get => _ultimoError;
        set => _ultimoError = value;
    }

    #endregion

    #region Métodos
    /// <summary>
    /// Follows InnerException to the deepest one: a wrapper around an IO error around a timeout
    /// yields the timeout. Returns null when nothing is stored.
    /// </summary>
    Exception ExcepcionDetallada()
    {
        Exception ex = _ultimoError;

        if (ex != null)
            while (ex.InnerException != null)
                ex = ex.InnerException;

        return ex;
    }

        #endregion
    }
}
