/*
 * Removes an image's background through PhotoRoom as an extension on BinariosImagen.
 * QuitarFondoImagen checks the format, then asks the account endpoint for credits, and only then
 * posts the image to the segment endpoint. On success it replaces the image's bytes and format in
 * place.
 */
using System.Threading.Tasks;
using PribeBex.Base.Media.Proveedores.PhotoRoom;
using PribeBex.Base.Tipos.Media;
using RestSharp;

namespace PribeBex.Base.Media;

public static class MediaFactory
{
    /// <summary>
    /// PhotoRoom's segment and account endpoints; settable to point at another server.
    /// </summary>
    public static string UrlSegmentar { get; set; } = "https://sdk.photoroom.com/v1/segment";
    public static string UrlCuenta { get; set; } = "https://image-api.photoroom.com/v1/account";

    public static async Task<bool> QuitarFondoImagen(this BinariosImagen imagen, string apiKey, string formatoSalida = "jpg", bool recortar = false)
    {
        if (imagen == null)
            return false;
        // Only jpg, jpeg, png and webp pass, compared case-sensitively, so "PNG" returns false.
        if (imagen.Formato != "jpg" && imagen.Formato != "png" && imagen.Formato != "jpeg" && imagen.Formato != "webp")
            return false;

        int? creditos = await CreditosDisponibles(apiKey);
        // A failed account query gives null, which counts as zero credits, so no upload is sent.
        if ((creditos ?? 0) <= 0) 
            return false;

        var request = new RestRequest(UrlSegmentar, Method.Post);
        request.AddHeader("x-api-key", apiKey);
        request.AddFile("image_file", imagen.Contenido, $"imagen.{imagen.Formato}");
        request.AddParameter("format", formatoSalida);
        request.AddParameter("output", $"salida.{formatoSalida}");
        request.AddParameter("crop", recortar ? "true" : "false");
        using var client = new RestClient();
        var response = await client.ExecuteAsync(request);

        // On any failure the image keeps its original bytes and format.
        if (response.IsSuccessful && response.RawBytes != null)
        {
            imagen.Formato = formatoSalida;
            imagen.Contenido = response.RawBytes;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Devuelve los créditos disponibles en la cuenta del servicio.
    /// </summary>
    private static async Task<int?> CreditosDisponibles(string apiKey)
    {
        var request = new RestRequest(UrlCuenta);
        request.AddHeader("x-api-key", apiKey);
        using var client = new RestClient();
        var response = await client.ExecuteAsync<AccountDetails>(request);
        if (!response.IsSuccessful) return null;
        // Null when the body or its credits section is missing.
        return response.Data?.Credits?.Available;
    }
}
