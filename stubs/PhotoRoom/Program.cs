namespace Stubs.PhotoRoom;

// Runs the PhotoRoom stand-in alone: dotnet run --project stubs/PhotoRoom -- [url] [api key] [credits]
public static class Programa
{
    public static async Task Main(string[] args)
    {
        var servidor = new ServidorPhotoRoom();
        servidor.Creditos[args.ElementAtOrDefault(1) ?? "clave-local"] = int.Parse(args.ElementAtOrDefault(2) ?? "10");
        await servidor.Iniciar(args.ElementAtOrDefault(0) ?? "http://127.0.0.1:5082").RunAsync();
    }
}
