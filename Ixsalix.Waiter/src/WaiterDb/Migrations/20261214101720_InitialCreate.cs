/*
 * Creates the Settings table with three required text columns keyed by Key, and seeds the host
 * machine and port rows; Down drops the table along with its rows.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Ixsalix.Waiter.WaiterDb.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Settings",
                columns: table => new
                {
                    Key = table.Column<string>(type: "TEXT", nullable: false),
                    Value = table.Column<string>(type: "TEXT", nullable: false),
                    ValueType = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    // Because Key is the primary key, inserting a second row with the same Key
                    // fails.
                    table.PrimaryKey("PK_Settings", x => x.Key);
                });

            // These two rows match the HasData seed in WaiterDbContext; every value is stored as
            // text and ValueType names how to read it, so the port is held as the text 5000.
            migrationBuilder.InsertData(
                table: "Settings",
                columns: new[] { "Key", "Value", "ValueType" },
                values: new object[,]
                {
                    { "hostapimachine", "localhost", "string" },
                    { "hostapiport", "5000", "int" }
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Settings");
        }
    }
}
