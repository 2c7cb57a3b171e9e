using System;

namespace PribeBex.Prime.Models
{
    /// <summary>
    /// Contiene un rango de fechas delimitado por fecha y hora de inicio (desde) y fecha y hora de fin (hasta).
    /// </summary>
    public class RangoFechasModel
    {
        /// <summary>
        /// When set, Desde and Hasta drop the time of day on read, while the stored fields keep it.
        /// </summary>
        protected bool _sinHora;

        protected DateTime _desde;
        protected DateTime _hasta;

        public DateTime Desde
        {
            get
            { return _sinHora ? _desde.Date : _desde; }
            set
            { _desde = value; }
        }

        public DateTime Hasta
        {
            get
            { return _sinHora ? _hasta.Date : _hasta; }
            set
            { _hasta = value; }
        }

        /// <summary>
        /// Exclusive upper bound for comparisons like fecha &lt; HastaMas1, so the whole last day
        /// is included.
        /// </summary>
        public DateTime HastaMas1
        {
            get
            {
                return Hasta.AddDays(1);
            }
        }

        public RangoFechasModel() : base()
        {
        }

        /// <summary>
        /// Recibe un valor de fecha y devuelve el mes actual delimitado por la fecha del primer dia (sin horas) y la fecha del último día (sin horas).
        /// </summary>
        /// <param name="fechaMes">Fecha contenida en el mes a delimitar.</param>
        public RangoFechasModel(DateTime fechaMes) : base()
        {
            _sinHora = true;
            EstablecerMes(fechaMes);
        }

        /// <summary>
        /// Recibe un valor de fecha y establece el mes correspondiente delimitado por la fecha del primer dia y la fecha del último día, sin las horas.
        /// </summary>
        /// <param name="Fecha">Fecha contenida en el mes a delimitar.</param>
        public virtual void EstablecerMes(DateTime Fecha)
        {
            _sinHora = true;
            // For any date in February 2024 this yields 2024-02-01 to 2024-02-29. Going one month
            // ahead and one day back handles every month length.
            _desde = new DateTime(Fecha.Year, Fecha.Month, 1);
            _hasta = _desde.AddMonths(1).AddDays(-1);
        }

        /// <summary>
        /// This constructor keeps the given times and does not reorder the dates.
        /// </summary>
        public RangoFechasModel(DateTime desde, DateTime hasta) : base()
        {
            _desde = desde;
            _hasta = hasta;
        }

        /// <summary>
        /// Fija las fechas de este rango, para que para siempre 'desde' sea la menor de las dos.
        /// </summary>
        public void Normalizar()
        {
            // This reads through the getters, so when _sinHora is set the swapped values lose
            // their time parts.
            if (Desde > Hasta)
            {
                var swap = Desde;
                Desde = Hasta;
                Hasta = swap;
            }
        }
    }
}
