/*
 * Runs an OAuth2 consent through the system browser and a local HTTP listener. Iniciar starts an
 * HttpListener on the redirect prefix taken from AutorizacionOAuth2, opens the consent URL, waits
 * for the first incoming request and answers it with a short HTML page. It then hands the request
 * URL to the data object's parser, which stores the code. The listener is state shared by Iniciar,
 * which creates it, and Limpiar, which stops it only while it is still listening.
 */
using PribeBex.Base.Log;
using PribeBex.Base.WebApi.Autorizacion.OAuth2;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace PribeBex.Base.WebApi.Autorizacion
{
    public class LanzadorConsent : ILanzadorConsent
    {
        /// <summary>
        /// Created again on each Iniciar and null before the first call; Limpiar allows for the
        /// null.
        /// </summary>
        internal HttpListener _httpListener;

        // A consent abandoned in the browser sends no redirect, so the wait for it ends here.
        private static readonly TimeSpan TiempoEsperaConsent = TimeSpan.FromMinutes(5);

        public bool ConfiarSiempreEnServidor { get; set; } = false;


        internal void ProcessExited(object sender, EventArgs e)
        {
            Limpiar();
        }

        /// <summary>
        /// False when data is null or its parser finds no code; on true the code has been stored
        /// inside data.
        /// </summary>
        static private bool ProcesarCodigoObtenidoOk(string Url, AutorizacionOAuth2? data)
        {
            var resultado = false;
            if (data?.CodigoObtenidoOk(Url) == true)
            {
                resultado = true;
            }
            return resultado;
        }

        static private bool ExVerEnLaWeb(AutorizacionOAuth2 data)
        {
            try
            {
                // UseShellExecute hands the URL to the default browser instead of running it as a
                // program.
                var startInfo = new ProcessStartInfo { FileName = data.UrlIniciarConsent, UseShellExecute = true };
                // A browser already running takes the URL without a new process, and Start then
                // returns null; the page opens all the same. Nothing waits on the process.
                Process.Start(startInfo)?.Dispose();
                return true;
            }
            catch (Exception exc)
            {
                LogHandler.LogError("Error al intentar abrir sitio Web", exc);
                return false;
            }
        }

        public async Task<bool> Iniciar(AutorizacionOAuth2 data)
        {
            var resultado = false;

            _httpListener = new System.Net.HttpListener();
            // data.UrlCleanUp must be a valid listener prefix ending in '/'; HttpListener refuses
            // a null or badly shaped prefix when it is added.
            _httpListener.Prefixes.Add(data.UrlCleanUp);
            // The listener starts before the browser opens, so the redirect cannot arrive while
            // nothing is listening.
            _httpListener.Start();

            // If the browser cannot be opened, Limpiar stops the listener and false is returned.
            if (ExVerEnLaWeb(data))
            {
                // Waits up to TiempoEsperaConsent for the first request to reach the listener; that
                // request is taken as the redirect.
                var contexto = _httpListener.GetContextAsync();
                if (await Task.WhenAny(contexto, Task.Delay(TiempoEsperaConsent)) != contexto)
                {
                    Limpiar();
                    return false;
                }
                HttpListenerContext context = await contexto;

                HttpListenerResponse response = context.Response;

                string responseString = $"" +
                    $"<!doctype html><html><head><title>{data.AplicacionSolicitante}</title><meta charset='UTF-8'>" +
                    $"<meta http-equiv='refresh' content='10;url=https://www.vendor.example'>" +
                    $"<link rel='stylesheet' href='https://stackpath.bootstrapcdn.com/bootstrap/3.4.1/css/bootstrap.min.css'" +
                    $" integrity='sha384-HSMxcRTRxnN+Bdg0JdbxYKrThecOKuH5zCYotlSAcp1+c8xmyTe9GYg1l9a69psu'" +
                    $" crossorigin='anonymous'></head><body>" +
                    $"<div class='container'>" +
                    $"<h1>Autenticación completada.</h1><p>Puede cerrar esta página y volver a {data.AplicacionSolicitante}.</p>" +
                    $"</div></body></html>";

                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(responseString);
                // ContentLength64 must be the UTF-8 byte count, not the character count, because
                // the page text holds accented characters.
                response.ContentLength64 = buffer.Length;
                Stream responseOutput = response.OutputStream;
                // The continuation closes the output stream and stops the listener whether the
                // write succeeded or failed.
                await responseOutput.WriteAsync(buffer, 0, buffer.Length).ContinueWith((task) =>
                {
                    responseOutput.Close();
                    _httpListener.Stop();
                });

                // Only the query of the redirect URL matters here; for example ".../?code=abc"
                // makes the parser store "abc".
                if (ProcesarCodigoObtenidoOk(context.Request.Url.ToString(), data))
                {
                    resultado = true;
                }
            }

            Limpiar();

            return resultado;
        }

        private void Limpiar()
        {
            if (_httpListener?.IsListening ?? false)
            {
                _httpListener?.Stop();
            }
        }

        /// <summary>
        /// Completes at once with null, and RefrescarTokens in WebApiClientSincrono treats that as
        /// a failed refresh.
        /// </summary>
        public Task<bool?> RefrescarToken(AutorizacionOAuth2 data, bool permitirConsent)
        {
            return Task.FromResult<bool?>(null);
        }
    }
}
