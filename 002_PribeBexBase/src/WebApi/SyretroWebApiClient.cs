#nullable disable
using System;
using System.Net.Http;
using PribeBex.Base.Log;
using PribeBex.Base.Res;
using PribeBex.Base.Utils;
using PribeBex.Base.WebApi.Autorizacion;
using PribeBex.Base.WebApi.Autorizacion.OAuth2;
using PribeBex.Base.WebApi.Objetos;
using RestSharp;

namespace PribeBex.Base.WebApi
{
    public class SyretroWebApiClient : WebApiClientAsincrono
    {
        public SyretroWebApiClient(string clientId, string clientSecret) : base(clientId, clientSecret)
        {
        }

        public Uri RutaRecurso(string recurso)
        {
            return new Uri(ApiBaseUrl + "/" + recurso);
        }

        public string RutaRecursoString(string recurso)
        {
            return RutaRecurso(recurso).ToString();
        }

        /// <summary>
        /// Builds the URL used to load an image, which may differ from the API URL when
        /// ConfiarSiempreEnServidor is set.
        /// </summary>
        public string RutaRecursoStringParaImagen(string recurso)
        {
            if (ConfiarSiempreEnServidor)
            {
                var uri = new UriBuilder(RutaRecurso(recurso).ToString());
                uri.Scheme = "http";
                uri.Port = 80;
                return uri.Uri.ToString();
            }

            return RutaRecursoString(recurso);
        }
    }
}
