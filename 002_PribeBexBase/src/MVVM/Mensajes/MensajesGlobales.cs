/*
 * Messenger extensions and message types for app-wide notices. Each Toast helper wraps its kind
 * and text in a MensajeToast, puts that in a NuevoToastMessage and sends it through the given
 * IMessenger, so recipients registered for that message type can display it.
 * UsuarioInicioSesionMessage carries a signed-in user value in the same way.
 */
using CommunityToolkit.Mvvm.Messaging;
using PribeBex.Base.Modelos.Usuarios;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace PribeBex.Base.MVVM.Mensajes;

public static class Extensiones
{
    public static void Toast(this IMessenger messenger, TipoMensajeToast tipo, string mensaje)
    {
        messenger.Send(new NuevoToastMessage(new MensajeToast(tipo, mensaje)));
    }

    public static void ToastInfo(this IMessenger messenger, string mensaje)
        => messenger.Toast(TipoMensajeToast.Informacion, mensaje);

    public static void ToastExito(this IMessenger messenger, string mensaje)
        => messenger.Toast(TipoMensajeToast.Exito, mensaje);

    public static void ToastAdvertencia(this IMessenger messenger, string mensaje)
        => messenger.Toast(TipoMensajeToast.Advertencia, mensaje);

    public static void ToastError(this IMessenger messenger, string mensaje)
        => messenger.Toast(TipoMensajeToast.Error, mensaje);
}

public class UsuarioInicioSesionMessage(IUsuarioStg value) : ValueChangedMessage<IUsuarioStg>(value);

public class NuevoToastMessage(MensajeToast value) : ValueChangedMessage<MensajeToast>(value);
