/*
 * Runs the web app in-process for tests. Its content root is a folder, a new temporary one unless
 * one is given, and its default connection string points to a SQLite file in that folder.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;

namespace Tests.BelleRex;

/// <summary>BelleRex started in-process on its own folder (content root) and SQLite file.</summary>
public class ServidorBelleRex(string carpeta = null) : WebApplicationFactory<Program>
{
    public string Carpeta { get; } = carpeta ?? Directory.CreateTempSubdirectory("bellerex").FullName;

    public Dictionary<string, string> Ajustes { get; } = new();

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseContentRoot(Carpeta);
        builder.UseSetting("ConnectionStrings:DefaultConnection", $"Data Source={Path.Combine(Carpeta, "BelleRex.db")}");
        // Entries in Ajustes become host settings only if they are added before the host is first
        // built.
        foreach (var (clave, valor) in Ajustes) builder.UseSetting(clave, valor);
    }
}
