/*
 * Kind of toast message: information, success, warning or error.
 */
namespace PribeBex.Base.MVVM.Mensajes;

public enum TipoMensajeToast
{
    Informacion,
    Exito,
    Advertencia,
    Error
}
