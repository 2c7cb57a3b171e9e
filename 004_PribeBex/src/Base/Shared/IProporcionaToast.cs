using System.Collections.Generic;

namespace PribeBex.Base.Shared
{
    /// <summary>
    /// Contrato mínimo que deben cumplir las clases capaces de generar toasts desde su estado o
    /// resultado de dominio.
    /// </summary>
    public interface IProporcionaToast
    {
        /// <summary>
        /// Implementers return the toasts to show for their current state.
        /// </summary>
        List<ToastModel> GetToasts();
    }

}
