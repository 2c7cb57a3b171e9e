/*
 * Immutable toast payload that pairs a message kind with the text to show.
 */
namespace PribeBex.Base.MVVM.Mensajes;

public record MensajeToast(TipoMensajeToast Tipo, string Mensaje);
