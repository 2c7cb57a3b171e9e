// Stand-in: the EF Core stores of Open.IdentityServer (persisted grants, client configuration) as
// EF Core 10 contexts, with IdentityServer4's persisted grant store and the expired-grant cleanup.
using IdentityServer4.Stores;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Open.IdentityServer.EntityFramework.DbContexts;
using Open.IdentityServer.EntityFramework.Entities;
using Open.IdentityServer.EntityFramework.Storage;
using IS4 = IdentityServer4.Models;

namespace Open.IdentityServer.EntityFramework.Entities
{
    public class PersistedGrant
    {
        public string Key { get; set; }
        public string Type { get; set; }
        public string SubjectId { get; set; }
        public string ClientId { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime? Expiration { get; set; }
        public string Data { get; set; }
    }

    public class Client
    {
        public int Id { get; set; }
        public string ClientId { get; set; }
        public string ClientName { get; set; }
        public string InitiateLoginUri { get; set; }
    }
}

namespace Open.IdentityServer.EntityFramework.DbContexts
{
    public class PersistedGrantDbContext(DbContextOptions<PersistedGrantDbContext> options) : DbContext(options)
    {
        public DbSet<PersistedGrant> PersistedGrants { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<PersistedGrant>(grant =>
            {
                grant.HasKey(g => g.Key);
                grant.Property(g => g.Key).HasMaxLength(200);
                grant.Property(g => g.Type).HasMaxLength(50).IsRequired();
                grant.Property(g => g.SubjectId).HasMaxLength(200);
                grant.Property(g => g.ClientId).HasMaxLength(200).IsRequired();
                grant.Property(g => g.Data).IsRequired();
                grant.HasIndex(g => new { g.SubjectId, g.ClientId, g.Type });
                grant.HasIndex(g => g.Expiration);
            });
        }
    }

    /// <summary>
    /// The library's configuration context maps the whole client model with its related tables.
    /// This stub maps only these four columns of Client.
    /// </summary>
    public class ConfigurationDbContext(DbContextOptions<ConfigurationDbContext> options) : DbContext(options)
    {
        public DbSet<Client> Clients { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Client>(client =>
            {
                client.Property(c => c.ClientId).HasMaxLength(200).IsRequired();
                client.Property(c => c.ClientName).HasMaxLength(200);
                client.Property(c => c.InitiateLoginUri).HasMaxLength(2000);
                client.HasIndex(c => c.ClientId).IsUnique();
            });
        }
    }
}

namespace Open.IdentityServer.EntityFramework.Storage
{
    public class OperationalStoreOptions
    {
        public Action<DbContextOptionsBuilder> ConfigureDbContext { get; set; }
        public bool EnableTokenCleanup { get; set; }

        /// <summary>Seconds between two deletions of expired grants.</summary>
        public int TokenCleanupInterval { get; set; } = 3600;
    }

    /// <summary>Deletes the expired grants every TokenCleanupInterval seconds.</summary>
    internal class LimpiezaTokens(IServiceScopeFactory scopes, OperationalStoreOptions opciones) : BackgroundService
    {
        protected override async Task ExecuteAsync(CancellationToken detener)
        {
            while (!detener.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(opciones.TokenCleanupInterval), detener);
                    using var scope = scopes.CreateScope();
                    var contexto = scope.ServiceProvider.GetRequiredService<PersistedGrantDbContext>();
                    // IdentityServer4's cleanup deletes expired grants in batches of
                    // TokenCleanupBatchSize and logs any error before it goes on. This stub
                    // deletes them all in one statement. An exception other than cancellation ends
                    // the loop and the hosted service.
                    await contexto.PersistedGrants.Where(g => g.Expiration < DateTime.UtcNow).ExecuteDeleteAsync(detener);
                }
                catch (OperationCanceledException)
                {
                }
            }
        }
    }
}

namespace Open.IdentityServer.Stores
{
    /// <summary>IdentityServer4's persisted grant store over PersistedGrantDbContext.</summary>
    public class PersistedGrantStore(PersistedGrantDbContext contexto) : IPersistedGrantStore
    {
        public async Task StoreAsync(IS4.PersistedGrant grant)
        {
            var existente = await contexto.PersistedGrants.FindAsync(grant.Key);
            if (existente == null)
            {
                existente = new PersistedGrant { Key = grant.Key };
                contexto.PersistedGrants.Add(existente);
            }
            (existente.Type, existente.SubjectId, existente.ClientId, existente.CreationTime, existente.Expiration, existente.Data) =
                (grant.Type, grant.SubjectId, grant.ClientId, grant.CreationTime, grant.Expiration, grant.Data);
            // IdentityServer4's store catches DbUpdateConcurrencyException here and logs it. In
            // this stub that exception reaches the caller.
            await contexto.SaveChangesAsync();
        }

        public async Task<IS4.PersistedGrant> GetAsync(string key) => Modelo(await contexto.PersistedGrants.AsNoTracking().FirstOrDefaultAsync(g => g.Key == key));

        public async Task<IEnumerable<IS4.PersistedGrant>> GetAllAsync(string subjectId) =>
            (await contexto.PersistedGrants.AsNoTracking().Where(g => g.SubjectId == subjectId).ToListAsync()).Select(Modelo).ToList();

        public Task RemoveAsync(string key) => contexto.PersistedGrants.Where(g => g.Key == key).ExecuteDeleteAsync();

        public Task RemoveAllAsync(string subjectId, string clientId) =>
            contexto.PersistedGrants.Where(g => g.SubjectId == subjectId && g.ClientId == clientId).ExecuteDeleteAsync();

        public Task RemoveAllAsync(string subjectId, string clientId, string type) =>
            contexto.PersistedGrants.Where(g => g.SubjectId == subjectId && g.ClientId == clientId && g.Type == type).ExecuteDeleteAsync();

        private static IS4.PersistedGrant Modelo(PersistedGrant g) => g == null ? null : new IS4.PersistedGrant
        {
            Key = g.Key, Type = g.Type, SubjectId = g.SubjectId, ClientId = g.ClientId, CreationTime = g.CreationTime, Expiration = g.Expiration, Data = g.Data
        };
    }
}
