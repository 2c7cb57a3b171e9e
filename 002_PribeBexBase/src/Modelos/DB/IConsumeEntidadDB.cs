/*
 * Contract for an entity that loads and saves itself in the database by a typed key, with
 * permissions and a concurrency semaphore.
 */
using System;
using PribeBex.Base.Fichas.ListadosRapidos.Claves;
using PribeBex.Base.Tipos;

namespace PribeBex.Base.Modelos.DB
{
    public interface IConsumeEntidadDB<TClave> where TClave : ClaveBase
    {
        PermisologiaFichas Permisos { get; set; }
        TClave Claves { get; set; }
        SemaforoConcurrencia SemaforoConcurrencia { get; }
        bool EstaEnDB { get; set; }
        /// <summary>
        /// Eliminar switches the call to deletion. A failure is reported through the ref exception
        /// as well as the false return.
        /// </summary>
        bool GuardarDesdeCodigo(TClave claves, bool eliminar, ref Exception excepcion);
        bool CargarDesdeCodigo(TClave claves);
    }
}
