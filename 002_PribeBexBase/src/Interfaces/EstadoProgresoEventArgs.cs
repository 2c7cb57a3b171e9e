using System;

namespace PribeBex.Base.Interfaces
{
    public class EstadoProgresoEventArgs : EventArgs
    {
        #region Métodos

        /// <summary>
        /// Inicializa una nueva instancia de la clase EstadoProgresoEventArgs.
        /// </summary>
        /// <param name="TipoEstadoProgreso">Tipo de evento de progreso.</param>
        /// <param name="Valor">Porcentaje de progreso.</param>
        public EstadoProgresoEventArgs(TipoEstadoProgreso TipoEstadoProgreso, double Valor)
        {
            this.TipoEstadoProgreso = TipoEstadoProgreso;
            this.Valor = Valor;
        }

        /// <summary>
        /// Inicializa una nueva instancia de la clase EstadoProgresoEventArgs con información adicional.
        /// </summary>
        /// <param name="TipoEstadoProgreso">Tipo de evento de progreso.</param>
        /// <param name="Valor">Porcentaje de progreso.</param>
        /// <param name="InfoString">Información adicional en texto.</param>
        /// <param name="Datos">Datos adicionales relacionados con el progreso.</param>
        public EstadoProgresoEventArgs(TipoEstadoProgreso TipoEstadoProgreso, double Valor, string InfoString, object Datos)
        {
            this.TipoEstadoProgreso = TipoEstadoProgreso;
            this.Valor = Valor;
            this.InfoString = InfoString;
            this.Datos = Datos;
        }

        #endregion

        #region Propiedades

        public object Datos { get; }
        public string InfoString { get; }
        public TipoEstadoProgreso TipoEstadoProgreso { get; }
        public double Valor { get; }
        #endregion
    }
}
