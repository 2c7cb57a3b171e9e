/*
 * Drives the synchronous and asynchronous REST client bases against an in-process server. Its
 * routes check a bearer token, return 503 a set number of times, issue a new token on refresh,
 * record the requested path, or demand digest authentication. Api holds the server's mutable
 * state, so a test can revoke the current token mid-run and watch the client refresh through its
 * RefrescarTokens override and retry. Each test builds its own server and Api, so no state carries
 * over between tests.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using PribeBex.Base.Utils;
using PribeBex.Base.WebApi;
using RestSharp;
using Xunit;

namespace Tests.PribeBexBase;

// The REST clients as a subclass uses them, against a small server on a free loopback port.
public class WebApiTests
{
    public class Item
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
    }

    public class TokenRespuesta
    {
        /// <summary>
        /// Lower-case so the name matches the access_token key in the token response.
        /// </summary>
        public string access_token { get; set; }
    }

    class Api
    {
        /// <summary>
        /// Token is the only bearer the item routes accept. Fallos503 counts the 503s still to
        /// return before /api/inestable succeeds. UltimaRuta keeps the path and query of the last
        /// /api/clientes request.
        /// </summary>
        public string Token = "t1";
        public int Fallos503 = 1;
        public string UltimaRuta;
    }

    const string Realm = "pruebas";
    const string Nonce = "abc123";

    /// <summary>
    /// Digest hashes are compared as lowercase hex.
    /// </summary>
    static string Md5(string texto) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(texto))).ToLowerInvariant();

    // RFC 2617 with qop=auth: the user "ana" with the password "clave".
    static bool DigestValido(HttpRequest request)
    {
        var cabecera = request.Headers.Authorization.ToString();
        if (!cabecera.StartsWith("Digest ")) return false;
        // Parameters may be quoted or bare. Group 3 holds the quoted content when there is one,
        // and group 2 the bare token otherwise.
        var p = Regex.Matches(cabecera[7..], @"(\w+)=(""([^""]*)""|[^,\s]+)")
            .ToDictionary(m => m.Groups[1].Value, m => m.Groups[3].Success ? m.Groups[3].Value : m.Groups[2].Value);
        // HA1 hashes user, realm and password, and HA2 hashes the method with the full URI
        // including the query. The response must hash HA1, nonce, nc, cnonce, qop and HA2.
        var ha1 = Md5($"ana:{Realm}:clave");
        var ha2 = Md5($"{request.Method}:{request.Path}{request.QueryString}");
        return p["username"] == "ana" && p["uri"] == $"{request.Path}{request.QueryString}" && p["nonce"] == Nonce && p["qop"] == "auth"
            && p["response"] == Md5($"{ha1}:{Nonce}:{p["nc"]}:{p["cnonce"]}:auth:{ha2}");
    }

    static async Task<(WebApplication, string, Api)> IniciarServidor()
    {
        var url = $"http://127.0.0.1:{Tcp.GetRandomUnusedPort()}";
        var api = new Api();
        // The slim builder and the cleared log providers keep the server minimal and its logging
        // out of the test output.
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.Urls.Add(url);

        bool Autorizado(HttpRequest r) => r.Headers.Authorization == $"Bearer {api.Token}";
        app.MapGet("/api/items/{id:int}", (int id, HttpRequest r) =>
            Autorizado(r) ? Results.Json(new Item { Id = id, Nombre = $"Item {id}" }) : Results.Unauthorized());
        app.MapPost("/api/items", (Item item, HttpRequest r) =>
            Autorizado(r) ? Results.Json(new Item { Id = 99, Nombre = item.Nombre.ToUpperInvariant() }) : Results.Unauthorized());
        // Post-decrement: with Fallos503 at 1 the first call returns 503 and leaves 0, and the
        // second returns the item with Id 7. A client must therefore retry once.
        app.MapGet("/api/inestable", () =>
            api.Fallos503-- > 0 ? Results.StatusCode(503) : Results.Json(new Item { Id = 7 }));
        app.MapPost("/token", async (HttpRequest r) =>
        {
            var form = await r.ReadFormAsync();
            // Only grant_type refresh_token with r1 is accepted. Issuing t2 also makes t2 the only
            // bearer the item routes accept.
            if (form["grant_type"] != "refresh_token" || form["refresh_token"] != "r1") return Results.BadRequest();
            api.Token = "t2";
            return Results.Json(new TokenRespuesta { access_token = "t2" });
        });
        app.MapGet("/api/clientes/{id}", (HttpRequest r) =>
        {
            api.UltimaRuta = $"{r.Path}{r.QueryString}";
            return Results.Json(new Item { Id = 5 });
        });
        app.MapGet("/digest/items", (HttpContext c) =>
        {
            if (DigestValido(c.Request)) return Results.Json(new Item { Id = 1, Nombre = "digest" });
            // The challenge gives realm, qop, nonce and opaque, and the client must answer with
            // the hashed response checked above.
            c.Response.Headers.WWWAuthenticate = $"Digest realm=\"{Realm}\", qop=\"auth\", nonce=\"{Nonce}\", opaque=\"op\"";
            return Results.Unauthorized();
        });

        await app.StartAsync();
        return (app, url, api);
    }

    // The refresh both clients send to the server's /token.
    static RestRequest SolicitudRefresco(string refreshToken) =>
        new RestRequest("/token", Method.Post).AddParameter("grant_type", "refresh_token").AddParameter("refresh_token", refreshToken);

    class ClienteAsincrono : WebApiClientAsincrono
    {
        readonly string url;
        public ClienteAsincrono(string url) : base("cliente", "secreto") { this.url = url; ApiBaseUrl = $"{url}/api"; }
        public Task<Item> Leer(string recurso) => Get<Item>(recurso);
        public Task<Item> Crear(Item item) => Post<Item, Item>("items", item);
        public Task<byte[]> Descargar(string recurso) => DescargarGet(recurso, "application/json", null);

        public override async Task<bool> RefrescarTokens()
        {
            // On failure AccessToken becomes null and false is returned. On success the new token
            // replaces the old one.
            var token = await Ejecutar<TokenRespuesta>(SolicitudRefresco(RefreshToken), url, false, true);
            AccessToken = token?.access_token;
            return token != null;
        }
    }

    class ClienteSincrono : WebApiClientSincrono
    {
        readonly string url;
        public ClienteSincrono(string url) : base("cliente", "secreto") { this.url = url; ApiBaseUrl = $"{url}/api"; }

        /// <summary>
        /// Uses no tokens and sends its credentials through digest in the Authorization header.
        /// </summary>
        public ClienteSincrono(string url, string usuario, string contrasena)
        {
            UtilizaTokens = false;
            ApiBaseUrl = url;
            UserId = usuario;
            UserPassword = contrasena;
            UbicacionAutorizacion = UbicacionAutorizacion.HeaderAuthorizationDigest;
        }

        public Item Leer(string recurso) => Get<Item>(recurso);
        public Item Crear(Item item) => Post<Item, Item>("items", item);

        public override bool RefrescarTokens()
        {
            var token = Ejecutar<TokenRespuesta>(SolicitudRefresco(RefreshToken), url, false, true);
            AccessToken = token?.access_token;
            return token != null;
        }
    }

    class DigestAsincrono(Uri ruta, string usuario, string contrasena) : WebApiClientAsincrono(ruta, usuario, contrasena)
    {
        public Task<Item> Leer(string recurso) => Get<Item>(recurso);
    }

    class Syretro : SyretroWebApiClient
    {
        public Syretro(string url) : base("cliente", "secreto") => ApiBaseUrl = $"{url}/api";
        public Task<Item> Leer(string recurso) => Get<Item>(recurso);
    }

    [Fact]
    public async Task Asincrono_TokenCuerpoJsonReintentoYRefresco()
    {
        var (app, url, api) = await IniciarServidor();
        await using var _ = app;
        var cliente = new ClienteAsincrono(url) { AccessToken = "t1", RefreshToken = "r1" };

        Assert.Equal("Item 3", (await cliente.Leer("items/3")).Nombre);
        Assert.Contains("Item 3", Encoding.UTF8.GetString(await cliente.Descargar("items/3")));
        // The accented name survives the JSON round trip and comes back upper-cased by the server.
        Assert.Equal("CAFÉ", (await cliente.Crear(new Item { Nombre = "café" })).Nombre);
        // This only succeeds because the client retries after the single 503.
        Assert.Equal(7, (await cliente.Leer("inestable")).Id);

        // The server now rejects t1. The read gets 401, the client calls RefrescarTokens, the
        // server issues t2, and the retried read succeeds with it.
        api.Token = "vencido";
        Assert.Equal("Item 4", (await cliente.Leer("items/4")).Nombre);
        Assert.Equal("t2", cliente.AccessToken);
    }

    [Fact]
    public async Task Sincrono_TokenCuerpoJsonReintentoYRefresco()
    {
        var (app, url, api) = await IniciarServidor();
        await using var _ = app;
        var cliente = new ClienteSincrono(url) { AccessToken = "t1", RefreshToken = "r1" };

        Assert.Equal("Item 3", cliente.Leer("items/3").Nombre);
        Assert.Equal("CAFÉ", cliente.Crear(new Item { Nombre = "café" }).Nombre);
        Assert.Equal(7, cliente.Leer("inestable").Id);

        // Same refresh sequence as the asynchronous test, through the blocking client.
        api.Token = "vencido";
        Assert.Equal("Item 4", cliente.Leer("items/4").Nombre);
        Assert.Equal("t2", cliente.AccessToken);
    }

    [Fact]
    public async Task Digest_AceptadoYConContrasenaErradaNulo()
    {
        var (app, url, _) = await IniciarServidor();
        await using var __ = app;

        Assert.Equal("digest", (await new DigestAsincrono(new Uri($"{url}/digest"), "ana", "clave").Leer("items")).Nombre);
        Assert.Equal("digest", new ClienteSincrono($"{url}/digest", "ana", "clave").Leer("items").Nombre);

        // With a wrong password the server keeps answering 401, and both clients return null
        // instead of throwing.
        Assert.Null(await new DigestAsincrono(new Uri($"{url}/digest"), "ana", "errada").Leer("items"));
        Assert.Null(new ClienteSincrono($"{url}/digest", "ana", "errada").Leer("items"));
    }

    [Fact]
    public async Task Syretro_RutaDeRecursoConIdYConsulta()
    {
        var (app, url, api) = await IniciarServidor();
        await using var _ = app;
        var cliente = new Syretro(url);

        // RutaRecurso joins the base URL and the resource, keeping both the id and the query
        // string.
        Assert.Equal(new Uri($"{url}/api/clientes/5?activo=true"), cliente.RutaRecurso("clientes/5?activo=true"));
        Assert.Equal(5, (await cliente.Leer("clientes/5?activo=true")).Id);
        Assert.Equal("/api/clientes/5?activo=true", api.UltimaRuta);
    }
}
