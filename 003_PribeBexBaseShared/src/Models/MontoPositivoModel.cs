using PribeBex.Base.Shared.Validadores;

namespace PribeBex.Base.Shared.Models
{
    /// <summary>
    /// Validation rejects a zero or negative Monto.
    /// </summary>
    public class MontoPositivoModel
    {
        [RequeridoMontoPositivo]
        public decimal Monto { get; set; }
        public string CodigoMoneda { get; set; }
    }
}
