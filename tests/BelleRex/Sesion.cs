using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using PribeBex.Srv.Models.Identity;

namespace Tests.BelleRex;

/// <summary>A browser-like session on a BelleRex server: cookies, forms with their antiforgery token.</summary>
public class Sesion(ServidorBelleRex servidor)
{
    public const string Admin = "def@ejemplo.example";
    public const string ClaveAdmin = "clave-admin";

    public HttpClient Cliente { get; } = servidor.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

    /// <summary>Posts a page's form (found by its handler, or the first) with the given fields; returns the response.</summary>
    public async Task<HttpResponseMessage> Enviar(string pagina, string handler, params (string, string)[] campos)
    {
        var html = await Cliente.GetStringAsync(pagina);
        var token = Regex.Match(html, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        var destino = handler == null ? pagina : $"{pagina}{(pagina.Contains('?') ? '&' : '?')}handler={handler}";
        var contenido = new FormUrlEncodedContent(campos.Select(c => KeyValuePair.Create(c.Item1, c.Item2)).Append(KeyValuePair.Create("__RequestVerificationToken", token)));
        return await Cliente.PostAsync(destino, contenido);
    }

    /// <summary>A page's text, HTML entities decoded.</summary>
    public async Task<string> Pagina(string url) => System.Net.WebUtility.HtmlDecode(await Cliente.GetStringAsync(url));

    /// <summary>Follows a redirect's Location and returns the page.</summary>
    public Task<string> Seguir(HttpResponseMessage respuesta) => Pagina(respuesta.Headers.Location.OriginalString);

    public async Task<bool> Entrar(string usuario, string clave)
    {
        var respuesta = await Enviar("/Account/Login", null, ("Usuario", usuario), ("Contrasena", clave));
        return respuesta.StatusCode == System.Net.HttpStatusCode.Redirect;
    }

    public static async Task FijarClaveAdmin(ServidorBelleRex servidor)
    {
        using var scope = servidor.Services.CreateScope();
        var usuarios = scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>();
        var admin = await usuarios.FindByNameAsync(Admin);
        await usuarios.RemovePasswordAsync(admin);
        await usuarios.AddPasswordAsync(admin, ClaveAdmin);
    }
}
