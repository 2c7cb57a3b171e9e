namespace Stubs.Gmail;

// Runs the Gmail stand-in alone: dotnet run --project stubs/Gmail -- [url] [client id] [client secret] [account]
public static class Programa
{
    public static async Task Main(string[] args)
    {
        var servidor = new ServidorGmail(args.ElementAtOrDefault(1) ?? "cliente-local", args.ElementAtOrDefault(2) ?? "secreto-local",
            args.ElementAtOrDefault(3) ?? "buzon@ejemplo.example");
        await servidor.Iniciar(args.ElementAtOrDefault(0) ?? "http://127.0.0.1:5081").RunAsync();
    }
}
