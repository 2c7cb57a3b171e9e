/*
 * Starts the OAuth2 consent flow, or refreshes a token, optionally allowing consent again.
 */
using PribeBex.Base.WebApi.Autorizacion.OAuth2;
using System.Threading.Tasks;

namespace PribeBex.Base.WebApi.Autorizacion;

public interface ILanzadorConsent
{
    Task<bool> Iniciar(AutorizacionOAuth2 data);
    Task<bool?> RefrescarToken(AutorizacionOAuth2 data, bool permitirConsent);
    bool ConfiarSiempreEnServidor { get; set; }
}
