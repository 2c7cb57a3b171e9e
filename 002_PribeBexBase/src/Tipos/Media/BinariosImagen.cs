/*
 * Carries an image's raw bytes with a format string, with no behavior.
 */
namespace PribeBex.Base.Tipos.Media;

public class BinariosImagen
{

    public string Formato { get; set; }
    public byte[] Contenido { get; set; }
}
