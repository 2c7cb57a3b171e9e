using System;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Processing;

namespace PribeBex.Base.Utils.Imagenes
{
    /// <summary>
    /// Herramientas de conversión de imagenes
    /// </summary>
    public static class Conversiones
    {
        /// <summary>
        /// Convierte una imagen a JPG
        /// </summary>
        /// <param name="filePath">Ruta del archivo a convertir</param>
        /// <param name="jpgFilePath">Ruta de salida del archivo JPG</param>
        /// <param name="calidad">Calidad del JPG</param>
        public static void ConvertirAJpg(string filePath, string jpgFilePath, int calidad = 90)
        {
            try
            {
                using (SixLabors.ImageSharp.Image image = Image.Load(filePath))
                {
                    // Aplicar fondo blanco si la imagen tiene transparencia
                    image.Mutate(ctx =>
                    {
                        // JPG has no alpha channel, so transparent pixels are filled with white
                        // before encoding.
                        ctx.BackgroundColor(Color.White);
                    });

                    // Configurar opciones JPEG
                    var encoder = new JpegEncoder
                    {
                        Quality = calidad
                    };

                    // Guardar como JPG
                    image.Save(jpgFilePath, encoder);
                }
            }
            catch (Exception ex)
            {
                // Manejo de errores
                Log.LogHandler.LogError($"Error al convertir image from '{filePath}' to '{jpgFilePath}': {ex.Message}", ex);
            }
        }
    }
}
