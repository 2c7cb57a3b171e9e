/*
 * Creates and drops the SQLite table of client records, with an autoincrementing integer key and a
 * separate string ClientId.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BelleRex.src.Migrations.Configuration
{
    /// <inheritdoc />
    public partial class Inicial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ClientId is required and declared with at most 200 characters, and InitiateLoginUri
            // with up to 2000.
            migrationBuilder.CreateTable(
                name: "Clients",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ClientId = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    ClientName = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    InitiateLoginUri = table.Column<string>(type: "TEXT", maxLength: 2000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Clients", x => x.Id);
                });

            // The unique index rejects a second row with the same ClientId even when its Id
            // differs, and serves lookups by ClientId.
            migrationBuilder.CreateIndex(
                name: "IX_Clients_ClientId",
                table: "Clients",
                column: "ClientId",
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also drops its index.
            migrationBuilder.DropTable(
                name: "Clients");
        }
    }
}
