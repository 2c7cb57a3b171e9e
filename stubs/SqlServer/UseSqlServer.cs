// Stand-in for the SQL Server provider, since there is no SQL Server on this machine: the
// UseSqlServer calls hand on to SQLite, whose options builder offers the same
// UseQuerySplittingBehavior and MigrationsAssembly the callers use. The connection string is a
// SQLite one ("Data Source=BelleRex.db").
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Microsoft.EntityFrameworkCore;

public static class SqlServerEnSqlite
{
    public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder builder, string connectionString,
        Action<SqliteDbContextOptionsBuilder> opciones = null) => builder.UseSqlite(connectionString, opciones);
}
