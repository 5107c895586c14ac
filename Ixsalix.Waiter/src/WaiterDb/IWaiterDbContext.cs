/*
 * The part of the local database the app reads and writes: settings, and saving changes.
 */
using Ixsalix.Waiter.Models;
using Microsoft.EntityFrameworkCore;

namespace Ixsalix.Waiter.WaiterDb;

public interface IWaiterDbContext
{
    DbSet<SettingModel> Settings { get; }

    Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
}
