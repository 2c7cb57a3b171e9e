// Stand-in for PhotoRoom's background-removal API, which can't be reached from this machine: it
// serves on loopback the account and segment calls MediaFactory makes, keeps its own credits per
// API key, and really removes a plain background with ImageSharp (pixels of the corner colour
// become transparent), cropping to the content on request.
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;

namespace Stubs.PhotoRoom;

public class ServidorPhotoRoom
{
    /// <summary>Credits left per API key; an unknown key is refused.</summary>
    public ConcurrentDictionary<string, int> Creditos { get; } = new();

    public int Suscripcion { get; set; } = 100;

    public WebApplication Iniciar(string url)
    {
        var app = WebApplication.CreateSlimBuilder().Build();
        app.Urls.Add(url);

        app.MapGet("/v1/account", (HttpRequest request) =>
            Creditos.TryGetValue(request.Headers["x-api-key"].ToString(), out var disponibles)
                ? Results.Json(new { credits = new { available = disponibles, subscription = Suscripcion } })
                : Error(403, "Invalid API key"));

        app.MapPost("/v1/segment", async (HttpRequest request) =>
        {
            var clave = request.Headers["x-api-key"].ToString();
            if (!Creditos.TryGetValue(clave, out var disponibles)) return Error(403, "Invalid API key");
            if (disponibles <= 0) return Error(402, "No credits left on this account");
            if (!request.HasFormContentType) return Error(400, "image_file is required");

            var form = await request.ReadFormAsync();
            var archivo = form.Files["image_file"];
            if (archivo == null) return Error(400, "image_file is required");

            var formato = ((string)form["format"] ?? "png").ToLowerInvariant();
            using var imagen = Image.Load<Rgba32>(archivo.OpenReadStream());
            QuitarFondo(imagen, formato == "jpg" || formato == "jpeg" ? Color.White : Color.Transparent);
            if (form["crop"] == "true") Recortar(imagen, formato == "jpg" || formato == "jpeg" ? Color.White : Color.Transparent);

            var salida = new MemoryStream();
            switch (formato)
            {
                case "jpg":
                case "jpeg": imagen.SaveAsJpeg(salida); break;
                case "webp": imagen.SaveAsWebp(salida); break;
                case "png": imagen.SaveAsPng(salida); break;
                default: return Error(400, $"Unsupported format: {formato}");
            }

            Creditos.AddOrUpdate(clave, 0, (_, n) => n - 1);
            return Results.File(salida.ToArray(), formato == "png" ? "image/png" : $"image/{(formato == "jpg" ? "jpeg" : formato)}");
        });

        return app;
    }

    /// <summary>The pixels matching the top-left corner's colour become the given fill.</summary>
    private static void QuitarFondo(Image<Rgba32> imagen, Rgba32 relleno)
    {
        var fondo = imagen[0, 0];
        imagen.ProcessPixelRows(filas =>
        {
            for (var y = 0; y < filas.Height; y++)
                foreach (ref var pixel in filas.GetRowSpan(y))
                    if (pixel == fondo) pixel = relleno;
        });
    }

    /// <summary>Crops to the smallest rectangle holding every pixel that is not the fill.</summary>
    private static void Recortar(Image<Rgba32> imagen, Rgba32 relleno)
    {
        int x0 = imagen.Width, y0 = imagen.Height, x1 = -1, y1 = -1;
        for (var y = 0; y < imagen.Height; y++)
            for (var x = 0; x < imagen.Width; x++)
                if (imagen[x, y] != relleno)
                    (x0, y0, x1, y1) = (Math.Min(x0, x), Math.Min(y0, y), Math.Max(x1, x), Math.Max(y1, y));
        if (x1 >= 0) imagen.Mutate(c => c.Crop(new Rectangle(x0, y0, x1 - x0 + 1, y1 - y0 + 1)));
    }

    private static IResult Error(int codigo, string detalle) => Results.Json(new { status_code = codigo, detail = detalle, type = "error" }, statusCode: codigo);
}
