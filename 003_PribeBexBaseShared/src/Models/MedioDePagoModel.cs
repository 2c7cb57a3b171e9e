using PribeBex.Prime.Models;
using System.Collections.Generic;

namespace PribeBex.Base.Shared.Models
{
    /// <summary>
    /// Payment method with its currency and an open list of extra info.
    /// </summary>
    public class MedioDePagoModel : ModelBaseNombre<int>
    {
        public MonedaModel Moneda { get; set; }

        public List<MedioDePagoInfo> Info { get; set; }
    }
}
