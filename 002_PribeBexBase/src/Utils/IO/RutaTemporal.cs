namespace PribeBex.Base.Utils.IO
{
    using System;
    using System.IO;
    using PribeBex.Base.Interfaces;
    using PribeBex.Base.Log;

    /// <summary>Define una carpeta temporal</summary>
    public class RutaTemporal : IDisposable, IProporcionaExcepcionManejada
    {
        private const string mensajeErrorCreandoCarpeta = "Error al intentar crear carpeta temporal";
        private const string mensajeErrorEliminandoCarpeta = "Error al intentar eliminar carpeta temporal";
        private string _ruta = string.Empty;
        private System.Exception _UltimoError = null;

        /// <summary>Fija o retorna si preserva la carpeta temporal en la Clase. Por defecto False.</summary>
        public bool PreservarRuta { get; set; }

        /// <summary>Retorna la nueva carpeta temporal, ya creada</summary>
        public string NuevaRuta
        {
            get
            {
                if (string.IsNullOrEmpty(this._ruta))
                {
                    try
                    {
                        // A unique temporary file name is reserved, then replaced by a directory
                        // with the same path.
                        this._ruta = Path.GetTempFileName();
                        File.Delete(this._ruta);
                        Directory.CreateDirectory(this._ruta);
                    }
                    catch (Exception exh)
                    {
                        this.UltimoError = new Exception(mensajeErrorCreandoCarpeta, exh);
                        LogHandler.LogError(mensajeErrorCreandoCarpeta, exh);
                        this._ruta = string.Empty;
                    }
                }

                // Empty on failure, so RutaOK reports false.
                return this._ruta;
            }
        }

        /// <summary>Indica si la ruta se obtuvo apropiadamente. True si es OK.</summary>
        public bool RutaOK
        {
            get
            {
                // Reading this creates the folder on first use.
                return !string.IsNullOrEmpty(this.NuevaRuta);
            }
        }

        /// <summary>Al eliminar, intenta eliminar carpeta temporal</summary>
        private bool disposedValue = false;

        /// <summary>
        /// Disposing deletes the folder unless PreservarRuta is set.
        /// </summary>
        public void Dispose()
        {
            // No cambiar este código. Coloca el código de limpieza en el Dispose..
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Exception UltimoError
        {
            get
            {
                return this._UltimoError;
            }

            // Every assignment also reports the exception as handled, including when null is
            // assigned.
            set
            {
                this._UltimoError = value;
                ContenedorExcepcionManejadaLogger.ReportarExcepcionManejada(value, this.GetType().ToString());
            }
        }

        public void Eliminar()
        {
            try
            {
                if (!string.IsNullOrEmpty(this._ruta))
                {
                    Directory.Delete(this._ruta, true);
                    // The path is cleared only after a successful delete, so a later NuevaRuta
                    // creates a new folder.
                    this._ruta = null;
                }
            }
            catch (Exception exh)
            {
                this.UltimoError = new Exception(mensajeErrorEliminandoCarpeta, exh);
                LogHandler.LogError(mensajeErrorEliminandoCarpeta, exh);
            }
        }

        // Elimine el objeto asociado (o administrado).
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (!this.PreservarRuta)
                    {
                        this.Eliminar();
                    }
                }
            }

            this.disposedValue = true;
        }
    }
}
