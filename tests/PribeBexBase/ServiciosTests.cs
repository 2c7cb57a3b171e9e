/*
 * Runs the mail, background-removal and print-queue code end to end. Each test starts a local
 * server, points the library's URLs at it, and checks what the server stored or which bytes were
 * written. The mail tests share IniciarGmail, which completes the OAuth consent and code exchange
 * so that every later call starts with a valid access token.
 */
using System.Text;
using System.Text.Json;
using MimeKit;
using PribeBex.Base.Email;
using PribeBex.Base.Email.Objetos.GMail;
using PribeBex.Base.Email.Proveedores;
using PribeBex.Base.Email.Proveedores.WebApiClients;
using PribeBex.Base.Media;
using PribeBex.Base.Tipos.Media;
using PribeBex.Base.Utils;
using PribeBex.Base.Utils.RawPrint;
using PribeBex.Base.Utils.Texto;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Stubs.Gmail;
using Stubs.PhotoRoom;
using Stubs.RawPrinter;
using Xunit;

namespace Tests.PribeBexBase;

// The jobs that talk to outside services, run against the stand-ins in stubs/ on a free loopback port.
public class ServiciosTests
{
    class GmailPrueba : Gmail
    {
        /// <summary>
        /// Puts an already-authorized client into the mail class's protected field, and exposes
        /// that client so the tests can read its tokens.
        /// </summary>
        public GmailPrueba(GmailWebApiClient cliente) => _webApiClient = cliente;
        public GmailWebApiClient Cliente => _webApiClient;
    }

    static async Task<(ServidorGmail, GmailPrueba, Microsoft.AspNetCore.Builder.WebApplication)> IniciarGmail()
    {
        var url = $"http://127.0.0.1:{Tcp.GetRandomUnusedPort()}";
        var servidor = new ServidorGmail("cliente", "secreto", "buzon@ejemplo.example");
        var app = servidor.Iniciar(url);
        await app.StartAsync();

        var credenciales = Encriptor.Encrypt("""{"installed":{"client_id":"cliente","client_secret":"secreto","redirect_uris":["http://localhost"]}}""");
        var cliente = new GmailWebApiClient(credenciales, true) { ApiBaseUrl = $"{url}/gmail/v1", UrlAutorizacion = url, UrlGmailUpload = $"{url}/upload/gmail/v1" };
        // Redirects are not followed, so the Location header of the consent response can be handed
        // to CodigoObtenidoOk unchanged.
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var consentimiento = await http.GetAsync(cliente.AutorizacionOAuth2.UrlIniciarConsent);
        Assert.True(cliente.AutorizacionOAuth2.CodigoObtenidoOk(consentimiento.Headers.Location!.ToString()));
        // Exchanging the code stores the access token that the tests later read or expire.
        Assert.True(await cliente.GuardarTokenDesdeCodigo());
        return (servidor, new GmailPrueba(cliente), app);
    }

    [Fact]
    public async Task EnviarCorreoConAdjuntoADosDestinatarios()
    {
        var (servidor, gmail, app) = await IniciarGmail();
        // Disposing the app stops the server even when an assertion fails.
        await using var _ = app;
        var adjunto = Path.Combine(Path.GetTempPath(), $"adjunto-{Guid.NewGuid():N}.txt");
        File.WriteAllText(adjunto, "contenido del adjunto");

        var token = gmail.Cliente.AccessToken;
        var correo = new CorreoMime(gmail, "Oficina", "Factura de diciembre");
        correo.AgregarDestinatario("ana@ejemplo.example", "Ana Pérez");
        correo.AgregarDestinatario("beto@ejemplo.example");
        Assert.True(correo.AgregarAdjunto(adjunto));
        Assert.True(await correo.EnviarEmailAsync());
        // The token is still valid, so sending must not trigger a refresh.
        Assert.Equal(token, gmail.Cliente.AccessToken);
        File.Delete(adjunto);

        var guardado = Assert.Single(servidor.Mensajes.Values);
        Assert.Equal(["SENT"], guardado.LabelIds);
        var mensaje = MimeMessage.Load(new MemoryStream(guardado.Raw));
        Assert.Equal("Factura de diciembre", mensaje.Subject);
        // Only the display name comes from CorreoMime. The address is the server's own mailbox.
        Assert.Equal("\"Oficina\" <buzon@ejemplo.example>", mensaje.From.ToString());
        Assert.Equal(["\"Ana Pérez\" <ana@ejemplo.example>", "beto@ejemplo.example"], mensaje.To.Mailboxes.Select(m => m.ToString()));
        var parte = Assert.Single(mensaje.Attachments.OfType<MimePart>());
        using var contenido = new MemoryStream();
        parte.Content.DecodeTo(contenido);
        // TrimEnd allows for a line ending added when the attachment is encoded.
        Assert.Equal("contenido del adjunto", Encoding.UTF8.GetString(contenido.ToArray()).TrimEnd());
    }

    [Fact]
    public async Task InsertarMensajeEnInboxYRefrescarTokenVencido()
    {
        var (servidor, gmail, app) = await IniciarGmail();
        await using var _ = app;
        var tokenAnterior = gmail.Cliente.AccessToken;
        // The server now rejects the old token, so the insert succeeds only if the client
        // refreshes the token and retries.
        servidor.ExpirarToken(tokenAnterior);

        var mensaje = new MimeMessage([new MailboxAddress("Ana", "ana@ejemplo.example")], [new MailboxAddress(null, "buzon@ejemplo.example")], "Hola", new TextPart("plain") { Text = "Hola" });
        Assert.True(await gmail.InsertarMensaje(mensaje));

        Assert.NotEqual(tokenAnterior, gmail.Cliente.AccessToken);
        Assert.Equal(["INBOX"], Assert.Single(servidor.Mensajes.Values).LabelIds);
        Assert.Equal("buzon@ejemplo.example", (await gmail.Cliente.Perfil()).EmailAddress);

        // A message as Gmail gives it: its 64-bit numbers as strings, the date in milliseconds.
        var leido = JsonSerializer.Deserialize<UserMessage>("""{"id":"18c1","historyId":"98765","internalDate":"1765765000000"}""");
        // The JSON gives internalDate as a string, and it must still deserialize into a long.
        Assert.Equal(1765765000000L, leido.internalDate);
    }

    [Fact]
    public async Task QuitarFondoUsaUnCreditoYSinCreditosNoSube()
    {
        var url = $"http://127.0.0.1:{Tcp.GetRandomUnusedPort()}";
        var servidor = new ServidorPhotoRoom();
        // One credit for this key: the first removal spends it, and the second finds none.
        servidor.Creditos["clave"] = 1;
        await using var app = servidor.Iniciar(url);
        await app.StartAsync();
        // These URLs are static, so every later caller in the process also goes to this server.
        MediaFactory.UrlCuenta = $"{url}/v1/account";
        MediaFactory.UrlSegmentar = $"{url}/v1/segment";

        using var original = new Image<Rgba32>(10, 10, new Rgba32(255, 255, 255));
        // A white 10×10 image with a red segment on row 4, from x 3 to 6. The checks expect the
        // white corners to become fully transparent and the red pixels to stay.
        for (var x = 3; x < 7; x++) original[x, 4] = new Rgba32(255, 0, 0);
        var salida = new MemoryStream();
        original.SaveAsPng(salida);
        var imagen = new BinariosImagen { Formato = "png", Contenido = salida.ToArray() };

        Assert.True(await imagen.QuitarFondoImagen("clave", "png"));
        using (var resultado = Image.Load<Rgba32>(imagen.Contenido))
        {
            Assert.Equal(0, resultado[0, 0].A);
            Assert.Equal(0, resultado[9, 9].A);
            Assert.Equal(new Rgba32(255, 0, 0), resultado[4, 4]);
        }
        Assert.Equal(0, servidor.Creditos["clave"]);

        var sinCreditos = imagen.Contenido;
        Assert.False(await imagen.QuitarFondoImagen("clave", "png", true));
        // Without credit the call returns false, and Contenido keeps the very same array.
        Assert.Same(sinCreditos, imagen.Contenido);
    }

    [Fact]
    public async Task ColaDeImpresionEscribeBytesEscPos()
    {
        var ticket = new TextoPlano(12);
        ticket.Lineas.Add(new TextoPlanoLinea("Total", 5m));
        var documento = new DocumentoTextoRaw(new EmulacionImpresionEscPos(), new DimensionesPaginaDocumentoTextoRaw());
        documento.Cargar(ticket);
        var archivo = Path.Combine(Path.GetTempPath(), $"impresora-{Guid.NewGuid():N}.prn");

        var cola = new ColaRawPrinter();
        cola.Agregar(new ImpresoraArchivo { RutaImpresora = archivo, Documento = documento });
        await cola.Procesar();
        // The second Procesar runs with nothing queued and must write nothing, so the file holds
        // exactly one copy.
        await cola.Procesar();

        // The opening bytes, the 12-wide line "Total : 5.00" (5 + 3 + 4 characters), line feeds,
        // then a closing sequence.
        byte[] esperado = [0x1B, 0x40, 0x0A, .. Encoding.ASCII.GetBytes("Total : 5.00\n\n\n\n\n\n"), 0x1D, 0x56, 0x01, 0x0A];
        Assert.Equal(esperado, File.ReadAllBytes(archivo));
        File.Delete(archivo);
    }
}
