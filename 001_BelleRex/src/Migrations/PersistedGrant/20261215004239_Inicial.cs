/*
 * Creates and drops the SQLite table of persisted grants, keyed by a string Key and indexed for
 * lookups by expiration and by subject, client and type.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BelleRex.src.Migrations.PersistedGrant
{
    /// <inheritdoc />
    public partial class Inicial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "PersistedGrants",
                columns: table => new
                {
                    Key = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    Type = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false),
                    SubjectId = table.Column<string>(type: "TEXT", maxLength: 200, nullable: true),
                    ClientId = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    CreationTime = table.Column<DateTime>(type: "TEXT", nullable: false),
                    Expiration = table.Column<DateTime>(type: "TEXT", nullable: true),
                    Data = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    // Key is the whole primary key, so a grant is found directly by it and two
                    // grants can never share a Key.
                    table.PrimaryKey("PK_PersistedGrants", x => x.Key);
                });

            // Lets queries that filter or sort on Expiration, such as selecting rows past a given
            // time, use an index. Rows with a null Expiration are indexed as well.
            migrationBuilder.CreateIndex(
                name: "IX_PersistedGrants_Expiration",
                table: "PersistedGrants",
                column: "Expiration");

            // Column order matters here. The index serves filters on SubjectId alone, on SubjectId
            // with ClientId, or on all three, but not on ClientId or Type without SubjectId.
            migrationBuilder.CreateIndex(
                name: "IX_PersistedGrants_SubjectId_ClientId_Type",
                table: "PersistedGrants",
                columns: new[] { "SubjectId", "ClientId", "Type" });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "PersistedGrants");
        }
    }
}
