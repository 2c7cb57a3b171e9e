using PribeBex.Prime.Models;
using System;

namespace PribeBex.Base.Shared.Models
{
    /// <summary>
    /// Only the field matching the info's kind is expected to be filled.
    /// </summary>
    public class MedioDePagoInfo : ModelBaseNombre<int>
    {
        public decimal? ValorDecimal { get; set; }
        public string ValorTexto { get; set; }
        public DateTime? ValorFecha { get; set; }
    }
}
