// Stand-in for Google's OAuth2 endpoints and the Gmail API, for this machine where Google can't be
// reached: it serves on loopback only what GmailWebApiClient calls, issues and checks its own
// tokens, and keeps the messages it receives in memory.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Stubs.Gmail;

public class ServidorGmail(string clientId, string clientSecret, string cuenta)
{
    public record Mensaje(string Id, byte[] Raw, List<string> LabelIds);

    record Codigo(string RedirectUri);

    private readonly ConcurrentDictionary<string, Codigo> _codigos = new();
    private readonly ConcurrentDictionary<string, DateTimeOffset> _accessTokens = new();
    private readonly ConcurrentDictionary<string, bool> _refreshTokens = new();

    public ConcurrentDictionary<string, Mensaje> Mensajes { get; } = new();

    public TimeSpan DuracionToken { get; set; } = TimeSpan.FromHours(1);

    /// <summary>Lets an issued access token expire now, as time would.</summary>
    public void ExpirarToken(string accessToken) => _accessTokens[accessToken] = DateTimeOffset.MinValue;

    public WebApplication Iniciar(string url)
    {
        var app = WebApplication.CreateSlimBuilder().Build();
        app.Urls.Add(url);

        // Google shows a sign-in and consent page before it redirects. This stub signs in no user
        // and shows no page: for a known client id, it redirects at once with a new code, and it
        // ignores response_type and scope.
        app.MapGet("/o/oauth2/auth", (string client_id, string redirect_uri, string state) =>
        {
            if (client_id != clientId) return Results.BadRequest(new { error = "invalid_client" });
            var codigo = NuevoValor();
            _codigos[codigo] = new Codigo(redirect_uri);
            var separador = redirect_uri.Contains('?') ? '&' : '?';
            return Results.Redirect($"{redirect_uri}{separador}code={codigo}&state={Uri.EscapeDataString(state ?? "")}");
        });

        app.MapPost("/o/oauth2/token", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            if (form["client_id"] != clientId || form["client_secret"] != clientSecret)
                return Results.Json(new { error = "invalid_client" }, statusCode: 401);

            string refresh = form["refresh_token"];
            switch ((string)form["grant_type"])
            {
                case "authorization_code":
                    if (!_codigos.TryRemove(form["code"].ToString(), out var codigo) || codigo.RedirectUri != form["redirect_uri"])
                        return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
                    refresh = NuevoValor();
                    _refreshTokens[refresh] = true;
                    return Results.Json(NuevoToken(refresh));
                case "refresh_token" when refresh != null && _refreshTokens.ContainsKey(refresh):
                    return Results.Json(NuevoToken(null));
                default:
                    return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
            }
        });

        var api = app.MapGroup("/").AddEndpointFilter(async (contexto, siguiente) =>
            Autorizado(contexto.HttpContext.Request) ? await siguiente(contexto) : ErrorGmail(401, "Invalid Credentials", "UNAUTHENTICATED"));

        // The usuario segment is never read here, so any value reaches the single mailbox. Gmail
        // accepts only "me" or the account's own address.
        api.MapGet("gmail/v1/users/{usuario}/profile", (string usuario) =>
            Results.Json(new { emailAddress = cuenta, messagesTotal = Mensajes.Count, threadsTotal = Mensajes.Count, historyId = Mensajes.Count.ToString() }));

        // Gmail lists many more system labels and also the user's own labels. This stub always
        // returns just these three.
        api.MapGet("gmail/v1/users/{usuario}/labels", (string usuario) =>
            Results.Json(new { labels = new[] { "INBOX", "SENT", "UNREAD" }.Select(l => new { id = l, name = l, type = "system" }) }));

        api.MapPost("upload/gmail/v1/users/{usuario}/messages/send", (string usuario, HttpRequest request) => Guardar(request, ["SENT"]));
        api.MapPost("upload/gmail/v1/users/{usuario}/messages", (string usuario, HttpRequest request) => Guardar(request, []));

        api.MapPost("gmail/v1/users/{usuario}/messages/{id}/modify", (string usuario, string id, Modificacion cambios) =>
        {
            if (!Mensajes.TryGetValue(id, out var mensaje)) return ErrorGmail(404, "Requested entity was not found.", "NOT_FOUND");
            mensaje.LabelIds.RemoveAll(l => cambios.removeLabelIds?.Contains(l) == true);
            mensaje.LabelIds.AddRange((cambios.addLabelIds ?? []).Except(mensaje.LabelIds));
            return Respuesta(mensaje);
        });

        return app;
    }

    public record Modificacion(List<string> addLabelIds, List<string> removeLabelIds);

    private async Task<IResult> Guardar(HttpRequest request, List<string> etiquetas)
    {
        // Gmail also takes multipart and resumable uploads, and a JSON body with a raw field. This
        // stub accepts only uploadType=media with a message/rfc822 body.
        if (request.Query["uploadType"] != "media" || request.ContentType?.StartsWith("message/rfc822") != true)
            return ErrorGmail(400, "Media type not supported", "INVALID_ARGUMENT");

        using var cuerpo = new MemoryStream();
        await request.Body.CopyToAsync(cuerpo);
        if (cuerpo.Length == 0) return ErrorGmail(400, "Recipient address required", "INVALID_ARGUMENT");

        var mensaje = new Mensaje(NuevoValor()[..16], cuerpo.ToArray(), etiquetas);
        Mensajes[mensaje.Id] = mensaje;
        return Respuesta(mensaje);
    }

    /// <summary>
    /// Every message is its own thread here, because threadId repeats the message id. Gmail groups
    /// replies into shared threads.
    /// </summary>
    private static IResult Respuesta(Mensaje m) => Results.Json(new { id = m.Id, threadId = m.Id, labelIds = m.LabelIds });

    private bool Autorizado(HttpRequest request)
    {
        var cabecera = request.Headers.Authorization.ToString();
        return cabecera.StartsWith("Bearer ") && _accessTokens.TryGetValue(cabecera[7..], out var vence) && vence > DateTimeOffset.UtcNow;
    }

    private object NuevoToken(string refreshToken)
    {
        var access = NuevoValor();
        _accessTokens[access] = DateTimeOffset.UtcNow + DuracionToken;
        return new { access_token = access, refresh_token = refreshToken, expires_in = (int)DuracionToken.TotalSeconds, token_type = "Bearer" };
    }

    private static string NuevoValor() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();

    private static IResult ErrorGmail(int codigo, string mensaje, string estado) => Results.Json(new
    {
        error = new
        {
            code = codigo,
            message = mensaje,
            errors = new[] { new { message = mensaje, domain = "global", reason = estado == "UNAUTHENTICATED" ? "authError" : "invalid" } },
            status = estado
        }
    }, statusCode: codigo);
}
