/*
 * Form models that hold one required search term; a missing term is reported with the Texto
 * resource LicenciaTerminoDeBusquedaRequired.
 */
using PribeBex.Base.Fichas.ElementosBusqueda;
using PribeBex.Base.Fichas.ListadosRapidos;
using PribeBex.Base.Fichas.ListadosRapidos.Claves;
using PribeBex.Prime.Tipos;
using System.ComponentModel.DataAnnotations;

namespace PribeBex.Base.Shared
{
    public class ClaveBusquedaModel<T> where T : IResultadoBusqueda
    {
        [Required(ErrorMessageResourceType = typeof(Texto), ErrorMessageResourceName = "LicenciaTerminoDeBusquedaRequired")]
        public T TerminoBusqueda { get; set; }
    }

    /// <summary>
    /// Same as ClaveBusquedaModel, but the term is a ClaveBase of TClave rather than an
    /// IResultadoBusqueda.
    /// </summary>
    public class ClaveBaseBusquedaModel<TClave>
    {
        [Required(ErrorMessageResourceType = typeof(Texto), ErrorMessageResourceName = "LicenciaTerminoDeBusquedaRequired")]
        public ClaveBase<TClave> TerminoBusqueda { get; set; }
    }
}
