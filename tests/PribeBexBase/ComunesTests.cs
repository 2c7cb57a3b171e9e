/*
 * Exercises shared helpers: object-to-dictionary conversion, a temporary folder removed on
 * dispose, PNG-to-JPEG conversion, file logging, size text, file read and write, MD5 hashing, path
 * deletion and the handled-exception containers.
 */
using PribeBex.Base.Interfaces;
using PribeBex.Base.Log;
using PribeBex.Base.Utils.Diccionarios;
using PribeBex.Base.Utils.Imagenes;
using PribeBex.Base.Utils.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace Tests.PribeBexBase;

public class ComunesTests
{
    [Fact]
    public void ObjetoADiccionario()
    {
        var d = new { Codigo = 5, Nombre = (string)null }.ADiccionario();
        Assert.Equal(5, d["Codigo"]);
        // A null property value becomes an empty string, not null.
        Assert.Equal("", d["Nombre"]);
    }

    [Fact]
    public void CarpetaTemporalImagenYLog()
    {
        string carpeta;
        using (var ruta = new RutaTemporal())
        {
            carpeta = ruta.NuevaRuta;
            Assert.True(ruta.RutaOK && Directory.Exists(carpeta));

            var png = Path.Combine(carpeta, "a.png");
            // The 4×4 PNG is fully transparent black; after conversion the top-left red value must
            // exceed 250, so transparency turns near white rather than black.
            using (var imagen = new Image<Rgba32>(4, 4, new Rgba32(0, 0, 0, 0))) imagen.SaveAsPng(png);
            var jpg = Path.Combine(carpeta, "a.jpg");
            Conversiones.ConvertirAJpg(png, jpg);
            using var convertida = Image.Load<Rgb24>(jpg);
            Assert.True(convertida[0, 0].R > 250);

            LogHandler.IniciarLogEnDispositivoMovil(Path.Combine(carpeta, "log.txt"));
            LogHandler.LogWarning("aviso de prueba");
            // Closing and flushing the Serilog logger writes the entry out before the file is
            // read; the test finds the file by the pattern log*.txt and expects exactly one match.
            Serilog.Log.CloseAndFlush();
            Assert.Contains("aviso de prueba", File.ReadAllText(Directory.GetFiles(carpeta, "log*.txt").Single()));
        }
        // Disposing RutaTemporal deletes the folder along with the images and log inside it.
        Assert.False(Directory.Exists(carpeta));
    }

    [Fact]
    public void ArchivosTamanoHashYBorrado()
    {
        // 1536 is 1.5 × 1024 and 1572864 is 1.5 × 1024², so sizes use 1024-based units with one
        // decimal.
        Assert.Equal("1.5 KB", FuncionesIO.TamanoArchivoFormato(1536L));
        Assert.Equal("1.5 MB", FuncionesIO.TamanoArchivoFormato(1572864L));

        using var ruta = new RutaTemporal();
        var carpeta = Path.Combine(ruta.NuevaRuta, "a");
        Directory.CreateDirectory(Path.Combine(carpeta, "b"));
        var archivo = Path.Combine(carpeta, "b", "x.txt");
        Assert.True(FuncionesIO.Archivo_EscribirString(archivo, "ab"));
        Assert.True(FuncionesIO.Archivo_EscribirString(archivo, "c", FileMode.Append));
        var contenido = "";
        Assert.True(FuncionesIO.Archivo_LeerString(archivo, ref contenido));
        Assert.Equal("abc", contenido);

        var hash = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(File.ReadAllBytes(archivo)));
        Assert.Equal(hash, new FuncionesIO().MD5_Hash(archivo));
        // MD5_Hash returns uppercase hex, and verification also accepts the lowercase form.
        Assert.True(new FuncionesIO().MD5_VerificarHash(archivo, hash.ToLowerInvariant()));

        Assert.True(FuncionesIO.Ruta_Borrar(carpeta));
        Assert.False(Directory.Exists(carpeta));
        // Deleting a path that no longer exists returns false.
        Assert.False(FuncionesIO.Ruta_Borrar(carpeta));
    }

    [Fact]
    public void ExcepcionManejadaMensajeInternoYAccion()
    {
        var contenedor = new ContenedorExcepcionManejadaLogger("Guardar factura")
        {
            UltimoError = new Exception("externa", new InvalidOperationException("media", new IOException("disco lleno")))
        };
        // The detailed message comes from the innermost exception, two levels below the outer one.
        Assert.Equal("disco lleno", contenedor.MensajeDetalladoExcepcion);
        Assert.Equal("Guardar factura", contenedor.DescripcionAccion);
        // A blank description falls back to a default text; with no error set, the message is
        // null.
        Assert.Equal("Acción no especificada", new ContenedorExcepcionManejadaLogger(" ").DescripcionAccion);
        Assert.Null(new ContenedorExcepcionManejada().MensajeDetalladoExcepcion);
    }
}
