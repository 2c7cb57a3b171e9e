/*
 * Applies database migrations and seeds the default roles and admin user at startup, but only when
 * a database cannot be reached or has pending migrations; otherwise it returns without touching
 * data. It first lets LineaDeComandos adjust the connection settings in the configuration. It then
 * resolves the application context from a fresh scope, along with the persisted-grant and
 * configuration contexts, which are optional. After migrating, it calls UsuariosHelper to create
 * the roles and register the admin, makes sure that user holds the 'admin' role, and logs a final
 * check. Failures inside the main try block are logged rather than thrown.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using BelleRex.Data;
using PribeBex.Srv;
using PribeBex.Srv.Models.Identity;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Open.IdentityServer.EntityFramework.DbContexts;
using Serilog;
namespace BelleRex;

public class SeedData
{
    private const string UsuarioDefSyretroNet = "def@ejemplo.example";

    public static async Task EnsureSeedData(WebApplication app)
    {
        // The cast expects the configuration to be a ConfigurationManager, as
        // WebApplicationBuilder supplies. The cast and the next call run outside the try, so their
        // exceptions reach the caller.
        var config = (ConfigurationManager)app.Configuration;

        LineaDeComandos.ConfigurarConexionEnAppSettings(config);

        try
        {
            // The contexts and Identity managers are resolved from this scope, and disposing it
            // when the try block exits releases them.
            using var scope = app.Services.GetRequiredService<IServiceScopeFactory>().CreateScope();

            var context = scope.ServiceProvider.GetRequiredService<ApplicationDbContext>();
            var persisted = scope.ServiceProvider.GetService<PersistedGrantDbContext>();
            var configuracion = scope.ServiceProvider.GetService<ConfigurationDbContext>();

            var canConnectApp = context.Database.CanConnect();
            var pendingApp = context.Database.GetPendingMigrations().Any();
            // A missing persisted-grant context counts as reachable because of ?? true. A missing
            // context also counts as having no pending migrations, because a null compared with ==
            // true is false. When both optional contexts are absent, only the application database
            // can trigger migration.
            var canConnectPersisted = persisted?.Database.CanConnect() ?? true;
            var pendingPersisted = persisted?.Database.GetPendingMigrations().Any() == true
                || configuracion?.Database.GetPendingMigrations().Any() == true;
            if (!canConnectApp || pendingApp || !canConnectPersisted || pendingPersisted)
            {
                // Intentar obtener nombres de DB de forma segura para logging
                string? appDbName = "<desconocido>";
                // Name lookup for the log is wrapped, so a connection error here cannot stop the
                // migration. It falls back from the connection's database name to the full
                // connection string, and then to the placeholder.
                try
                {
                    appDbName = context.Database.GetDbConnection()?.Database ?? context.Database.GetConnectionString() ?? "<desconocido>";
                }
                catch
                {
                    try { appDbName = context.Database.GetConnectionString() ?? "<desconocido>"; } catch { appDbName = "<desconocido>"; }
                }

                string persistedDbName = "<desconocido>";
                if (persisted != null)
                {
                    try
                    {
                        persistedDbName = persisted.Database.GetDbConnection()?.Database ?? persisted.Database.GetConnectionString() ?? "<desconocido>";
                    }
                    catch
                    {
                        try { persistedDbName = persisted.Database.GetConnectionString() ?? "<desconocido>"; } catch { persistedDbName = "<desconocido>"; }
                    }
                }

                // Mensaje de log diferente si parece que la DB no existe vs migraciones pendientes
                if (!canConnectApp || !canConnectPersisted)
                {
                    // The persisted name is appended after a comma only when that context exists.
                    // For example, this gives "AppDb, GrantsDb"; without that context the second
                    // placeholder is empty.
                    Log.Information("Alguna base de datos no existe. Creando base de datos(s) y aplicando migraciones... DBs: {AppDb}{PersistedDb}", appDbName, persisted != null ? ", " + persistedDbName : string.Empty);
                }
                else
                {
                    Log.Information("Migraciones pendientes detectadas. Aplicando migraciones antes del seed... DBs: {AppDb}{PersistedDb}", appDbName, persisted != null ? ", " + persistedDbName : string.Empty);
                }
                // Migración
                await context.Database.MigrateAsync();
                // The optional contexts are migrated after the application database. MigrateAsync
                // creates a missing database before applying migrations, so both log cases above
                // share these calls.
                if (persisted != null)
                {
                    await persisted.Database.MigrateAsync();
                }
                if (configuracion != null)
                {
                    await configuracion.Database.MigrateAsync();
                }

                Log.Information("Migraciones aplicadas. Verificando datos predeterminados. DBs: {AppDb}{PersistedDb}", appDbName, persisted != null ? ", " + persistedDbName : string.Empty);
            }
            else
            {
                Log.Information("Las bases de datos ya existen y no hay migraciones pendientes. Se omite la inicialización.");
                // Returning here also skips role and admin seeding, so seeding happens only on a
                // first run or after a schema change.
                return;
            }

            // roles / admin
            var roleMgr = scope.ServiceProvider.GetRequiredService<RoleManager<ApplicationRole>>();
            UsuariosHelper.CrearRoles(roleMgr);

            var userMgr = scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>();
            // The helper receives UsuarioDefSyretroNet, and the lookup below searches by that same
            // value as the user name.
            await UsuariosHelper.RegistrarUsuarioAdmin(userMgr, UsuarioDefSyretroNet);
            // Asegurar que el usuario seed también tenga el rol 'admin' (compatibilidad APIs que priorizan el rol)
            try
            {
                // The role is added only when IsInRoleAsync is false, so reruns do not produce an
                // already-in-role failure. A failed add is logged with each error description,
                // joined by ';'.
                var adminUser = await userMgr.FindByNameAsync(UsuarioDefSyretroNet);
                if (adminUser is not null)
                {
                    var hasRole = await userMgr.IsInRoleAsync(adminUser, "admin");
                    if (!hasRole)
                    {
                        var addRes = await userMgr.AddToRoleAsync(adminUser, "admin");
                        if (addRes.Succeeded)
                        {
                            Log.Information("Asignado rol '{Role}' al usuario '{User}' durante el seed.", "admin", UsuarioDefSyretroNet);
                        }
                        else
                        {
                            Log.Warning("No se pudo asignar el rol '{Role}' al usuario '{User}' durante el seed. Errores: {Errors}", "admin", UsuarioDefSyretroNet, string.Join(';', addRes.Errors.Select(e => e.Description)));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error in this step is logged as a warning and does not prevent the final
                // verification below.
                Log.Warning(ex, "Error asegurando rol admin para el usuario durante el seed: {Message}", ex.Message);
            }
            // Verificación final: asegurar que roles y usuario admin existen
            try
            {
                // The verification only logs: a missing role or user neither throws nor triggers
                // another seeding attempt.
                var adminRoleExists = await roleMgr.RoleExistsAsync("admin");
                if (adminRoleExists)
                {
                    Log.Information("Verificar datos predefinidos: rol 'admin' existe.");
                }
                else
                {
                    Log.Warning("Verificar datos predefinidos: rol 'admin' NO encontrado después del seed.");
                }

                var adminUser = await userMgr.FindByNameAsync(UsuarioDefSyretroNet);
                if (adminUser is not null)
                {
                    Log.Information("Verificar datos predefinidos: usuario admin '" + adminUser.UserName + "' presente.");
                }
                else
                {
                    Log.Warning("Verificar datos predefinidos: usuario admin 'def@ejemplo.example' NO encontrado después del seed.");
                }
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Error durante la verificación de datos predefinidos: {Message}", ex.Message);
            }
        }
        catch (Exception ex)
        {
            // Any failure in the connection checks, migration or seeding ends here, so the
            // returned task completes normally instead of faulting.
            Log.Error(ex, "Error al inicializar base de datos: {Message}", ex.Message);
        }

    }
}
