/*
 * Signs a RestSharp request with HTTP Digest. Before the real request goes out, it sends an empty
 * probe with the same method to the same URI and reads the Digest challenge from the reply's
 * WWW-Authenticate header. It then computes the response from the credentials, realm, nonce,
 * method and path. Every call probes again, so each request uses a fresh nonce with count one.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace RestSharp.Authenticators.Digest;

/// <summary>
/// Autenticación HTTP Digest (MD5, qop auth) para RestSharp: pide al servidor su reto (la
/// respuesta 401 con WWW-Authenticate: Digest) y firma la petición con la respuesta calculada.
/// </summary>
public class DigestAuthenticator(string usuario, string contrasena) : IAuthenticator
{
    private static readonly HttpClient Http = new();

    public async ValueTask Authenticate(IRestClient client, RestRequest request, CancellationToken cancellationToken = default)
    {
        var uri = client.BuildUri(request);
        var metodo = request.Method.ToString().ToUpperInvariant();

        using var prueba = new HttpRequestMessage(new HttpMethod(metodo), uri);
        using var respuesta = await Http.SendAsync(prueba, cancellationToken);
        var reto = respuesta.Headers.WwwAuthenticate.FirstOrDefault(h => h.Scheme.Equals("Digest", StringComparison.OrdinalIgnoreCase))?.Parameter;
        // With no Digest challenge, the request goes out without an Authorization header.
        if (reto == null) return;

        // Parameters go into a dictionary with lowercased names; group 3 holds the inside of a
        // quoted value and group 2 a bare one. Example: realm="api", qop="auth,auth-int" gives
        // realm → api and qop → auth,auth-int. A parameter name repeated in the challenge makes
        // ToDictionary throw.
        var p = Regex.Matches(reto, @"(\w+)=(""([^""]*)""|[^,\s]+)")
            .ToDictionary(m => m.Groups[1].Value.ToLowerInvariant(), m => m.Groups[3].Success ? m.Groups[3].Value : m.Groups[2].Value);
        p.TryGetValue("realm", out var realm);
        p.TryGetValue("nonce", out var nonce);
        // Only a qop list that contains plain auth selects the qop form. Otherwise the form
        // without nc and cnonce is used.
        var conQop = p.TryGetValue("qop", out var qop) && qop.Split(',').Any(q => q.Trim() == "auth");
        var ruta = uri.PathAndQuery;
        var cnonce = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
        const string nc = "00000001";

        var ha1 = Md5($"{usuario}:{realm}:{contrasena}");
        var ha2 = Md5($"{metodo}:{ruta}");
        // A missing realm or nonce was never set by TryGetValue, so it enters the hashes and the
        // header as an empty string.
        var firma = conQop ? Md5($"{ha1}:{nonce}:{nc}:{cnonce}:auth:{ha2}") : Md5($"{ha1}:{nonce}:{ha2}");

        var cabecera = new StringBuilder($"Digest username=\"{usuario}\", realm=\"{realm}\", nonce=\"{nonce}\", uri=\"{ruta}\", response=\"{firma}\"");
        if (conQop) cabecera.Append($", qop=auth, nc={nc}, cnonce=\"{cnonce}\"");
        if (p.TryGetValue("opaque", out var opaque)) cabecera.Append($", opaque=\"{opaque}\"");
        request.AddOrUpdateHeader("Authorization", cabecera.ToString());
    }

    private static string Md5(string texto) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(texto))).ToLowerInvariant();
}
