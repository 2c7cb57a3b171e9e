/*
 * Settings for an email sending service, wrapped by ConfigStatusModel, which also takes part in
 * the toast contract.
 */
using System.Collections.Generic;

namespace PribeBex.Base.Shared
{
    public class ConfigStatusModel : IProporcionaToast
    {
        public ConfigServicioEmailModel ServicioEnvioEmail{get;set;}

        /// <summary>
        /// Returns a new empty list on each call, so this model adds no toasts.
        /// </summary>
        public List<ToastModel> GetToasts()
        {
            return new List<ToastModel>();
        }
    }

    public class ConfigServicioEmailModel
    {
        public string NombreServicio { get; set; }

        public string DireccionEmail { get; set; }
        public string UrlConsent { get; set; }
        public string CodeResponseUri { get; set; }
    }
}
