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
            using (var imagen = new Image<Rgba32>(4, 4, new Rgba32(0, 0, 0, 0))) imagen.SaveAsPng(png);
            var jpg = Path.Combine(carpeta, "a.jpg");
            Conversiones.ConvertirAJpg(png, jpg);
            using var convertida = Image.Load<Rgb24>(jpg);
            Assert.True(convertida[0, 0].R > 250);

            LogHandler.IniciarLogEnDispositivoMovil(Path.Combine(carpeta, "log.txt"));
            LogHandler.LogWarning("aviso de prueba");
            Serilog.Log.CloseAndFlush();
            Assert.Contains("aviso de prueba", File.ReadAllText(Directory.GetFiles(carpeta, "log*.txt").Single()));
        }
        Assert.False(Directory.Exists(carpeta));
    }
}
