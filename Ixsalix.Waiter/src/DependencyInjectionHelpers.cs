/*
 * Adds the app's registrations to the MAUI builder: a scoped SQLite-backed EF context, views and
 * view models, and two typed HTTP clients whose host comes from a stored setting. It also
 * registers a multicast UDP listener and a singleton basket and caches. The HTTP clients query the
 * Settings table, so the schema has to exist before either client is first created.
 */
using Ixsalix.Waiter.Baskets;
using Ixsalix.Waiter.Baskets.Implementation;
using Ixsalix.Waiter.Caches;
using Ixsalix.Waiter.Caches.Implementation;
using Ixsalix.Waiter.Models;
using Ixsalix.Waiter.Partial;
using Ixsalix.Waiter.Pages;
using Ixsalix.Waiter.WaiterDb;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI.Maui;
using System.Linq;
using Talrora.Shop;
using Talrora.Shop.HostApiClient.v1;
using Talrora.Shop.Udp;
using Talrora.Shop.Udp.Listener;



namespace Ixsalix.Waiter
{
    internal static class DependencyInjectionHelpers
    {
        public static MauiAppBuilder RegisterServices(this MauiAppBuilder builder)
        {
            // The context and its options are both scoped. The database file lives in the app data
            // folder, and ReadWriteCreate creates it on first open if it is absent.
            builder.Services.AddDbContext<WaiterDbContext>(options =>
            {
                options.UseSqlite(new SqliteConnectionStringBuilder()
                {
                    DataSource = Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, "waiterdb.db"),
                    Cache = SqliteCacheMode.Shared,
                    Mode = SqliteOpenMode.ReadWriteCreate
                }.ToString());
                options.EnableSensitiveDataLogging(false);
            }, ServiceLifetime.Scoped, ServiceLifetime.Scoped);

            // Resolves to the same scoped WaiterDbContext instance, so both service types share
            // one context within a scope.
            builder.Services.AddScoped<IWaiterDbContext>(sp => sp.GetRequiredService<WaiterDbContext>());

            // MainPage is registered as a singleton; the other pages and all view models as
            // transients.
            builder.Services.RegisterViews(typeof(App).Assembly, new[] { typeof(MainPage) });

            // The configure delegate runs each time a client is created, so a changed
            // hostapimachine setting affects only clients created afterwards.
            builder.Services.AddHttpClient<IShiftProductsClient, ShiftProductsClient>((serviceProvider, client) =>
            {
                client.BaseAddress = new Uri($"http://{GetHostIp(serviceProvider)}:5000");
            });

            builder.Services.AddHttpClient<IDomainDataClient, DomainDataClient>((serviceProvider, client) =>
            {
                client.BaseAddress = new Uri($"http://{GetHostIp(serviceProvider)}:5000");
            });

            // This name must match the string MainPage passes to GoToAsync.
            Routing.RegisterRoute("CustomerOrderPage", typeof(CustomerOrderPage));
            // As a singleton, the local IPv4 address is read only once, when the listener is first
            // resolved.
            builder.Services.AddSingleton<IPacketListener>((sp) => new PacketListener(
                new UdpOptions
                {
                    TerminalName = "waiterapp",
                    Ipv4Address = "224.0.0.111",
                    Port = 1111,
                },
                DeviceIpAddress.GetLocalIPv4()
            ));

            builder.Services.AddSingleton<IProductBasket, ProductBasket>();
            builder.Services.AddSingleton<IShiftProductCache, ShiftProductCache>();
            builder.Services.AddSingleton<IMachineNodeCache, MachineNodeCache>();
            builder.Services.AddSingleton<ITableCache, TableCache>();
            builder.Services.AddSingleton<ISettingsCache, SettingsCache>();

            return builder;
        }

        private static string GetHostIp(IServiceProvider serviceProvider)
        {
            var dbContext = serviceProvider.GetRequiredService<IWaiterDbContext>();

            string? hostApiMachine = dbContext.Settings.FirstOrDefault(s => s.Key == "hostapimachine")?.Value;

            return hostApiMachine ?? "localhost";
        }
    }
}
