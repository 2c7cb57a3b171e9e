using BelleRex;
using PribeBex.Base.Log;
using Serilog;

// Config.cs and SeedCert.cs log through the static Log before the host exists.
LogHandler.IniciarSrvLogger("BelleRex");

var builder = WebApplication.CreateBuilder(args);
builder.Host.UseSerilog();
// The pages live under src/, like the rest of the code.
builder.Services.Configure<Microsoft.AspNetCore.Mvc.RazorPages.RazorPagesOptions>(o => o.RootDirectory = "/src/Pages");

// Builds the app; the signing certificate is seeded before the build.
var app = builder.ConfigureServicesIdentity(args);
await SeedData.EnsureSeedData(app);
app.ConfigurePipeline();
app.Run();

Log.CloseAndFlush();

public partial class Program;
