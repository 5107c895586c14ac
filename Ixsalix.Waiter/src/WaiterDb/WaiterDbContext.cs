using Ixsalix.Waiter.Models;
using Microsoft.EntityFrameworkCore;

namespace Ixsalix.Waiter.WaiterDb;

/// <summary>
/// The app's local SQLite database: its settings, seeded with the till host's address and port.
/// </summary>
public class WaiterDbContext : DbContext, IWaiterDbContext
{
    public WaiterDbContext(DbContextOptions<WaiterDbContext> options) : base(options)
    {
    }

    public DbSet<SettingModel> Settings { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<SettingModel>(setting =>
        {
            setting.HasKey(s => s.Key);
            setting.HasData(
                new SettingModel { Key = "hostapimachine", Value = "localhost", ValueType = "string" },
                new SettingModel { Key = "hostapiport", Value = "5000", ValueType = "int" });
        });
    }
}
