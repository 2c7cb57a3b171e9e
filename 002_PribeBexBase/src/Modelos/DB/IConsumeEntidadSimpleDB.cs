using System.Collections.Generic;

namespace PribeBex.Base.Modelos.DB
{
    /// <summary>
    /// Para usar este Interface se debe asignar un objeto de la clase de Semáforo para Concurrencia en las Propieties
    /// correspondientes
    /// </summary>
    public interface IConsumeEntidadSimpleDB
    {       
        /// <summary>
        /// Key values are untyped, so their order must match what the implementation expects.
        /// </summary>
        List<System.Object> Claves { get; set; }
        SemaforoConcurrencia SemaforoConcurrencia { get;  }
        bool EstaEnDB { get; set; }
    }
}
