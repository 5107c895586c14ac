/*
 * Builds the MAUI app with Telerik controls, fonts and the service registrations. It then applies
 * pending EF migrations before returning, so the SQLite schema exists before the first query.
 */
using Ixsalix.Waiter.WaiterDb;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telerik.Maui.Controls.Compatibility;

namespace Ixsalix.Waiter
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();

            builder
                .UseTelerik()
                .UseMauiApp<App>()
                .ConfigureFonts(fonts =>
                {
                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                    fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                })
                .RegisterServices();

            var app = builder.Build();
            var context = app.Services.GetRequiredService<WaiterDbContext>();
            // Creates the database if it is missing and applies any outstanding migrations.
            // Without this step, the settings lookup for the HTTP host would hit a missing table.
            context.Database.Migrate();
            return app;
        }
    }
}
