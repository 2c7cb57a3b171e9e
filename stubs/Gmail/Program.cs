// Runs the Gmail stand-in alone: dotnet run --project stubs/Gmail -- [url] [client id] [client secret] [account]
var url = args.ElementAtOrDefault(0) ?? "http://127.0.0.1:5081";
var servidor = new Stubs.Gmail.ServidorGmail(args.ElementAtOrDefault(1) ?? "cliente-local", args.ElementAtOrDefault(2) ?? "secreto-local",
    args.ElementAtOrDefault(3) ?? "buzon@ejemplo.example");
await servidor.Iniciar(url).RunAsync();
