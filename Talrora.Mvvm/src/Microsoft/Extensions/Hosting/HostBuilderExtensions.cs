/*
 * Adds Startup-class support to a generic host. UseStartup hooks into service configuration: it
 * creates the TStartup object and calls its ConfigureServices(IServiceCollection), if it has one.
 * After the host is built, InvokeConfigure calls TStartup's Configure method on that same object.
 * It fills each parameter from host.Services. The object is kept in one static field, so
 * InvokeConfigure needs the host to be built first and the same TStartup type.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Microsoft.Extensions.Hosting
{
    public static class HostBuilderExtensions
    {
        private const string ConfigureServicesMethodName = "ConfigureServices";
        private const string ConfigureMethodName = "Configure";
        /// <summary>
        /// Holds the last startup object created by any UseStartup call; GetStartupInstance casts
        /// it back to the requested type.
        /// </summary>
        private static Object m_startupInstance;

        private static TStartup GetStartupInstance<TStartup>()
        {
            return (TStartup)m_startupInstance;
        }

        public static IHostBuilder UseStartup<TStartup>(this IHostBuilder hostBuilder)
            where TStartup : class
        {
            hostBuilder.ConfigureServices(
                    (HostBuilderContext ctx, IServiceCollection serviceCollection) =>
                    {
                        var configureServicesMethodInfo = typeof(TStartup).GetMethod(
                            ConfigureServicesMethodName,
                            new[] { typeof(IServiceCollection) }
                        );
                        // Prefers a constructor taking IConfiguration and passes the host
                        // configuration; otherwise it uses the parameterless constructor.
                        m_startupInstance = typeof(TStartup)
                            .GetConstructor(new Type[] { typeof(IConfiguration) }) != null
                            ? Activator.CreateInstance(typeof(TStartup), ctx.Configuration)
                            : Activator.CreateInstance(typeof(TStartup));

                        // A startup class without ConfigureServices(IServiceCollection) is still
                        // created, and the call is skipped.
                        configureServicesMethodInfo?.Invoke(GetStartupInstance<TStartup>(), new object[] { serviceCollection });
                    }
                );

            return hostBuilder;
        }

        public static void InvokeConfigure<TStartup>(this IHost host)
        {
            try
            {
                // Looks up Configure by name only; without such a method, nothing is invoked.
                var configureMethodInfo = typeof(TStartup).GetMethod(ConfigureMethodName);
                var configureMethodParameters = configureMethodInfo?.GetParameters();
                // Each parameter is resolved by its type from the built host; an unregistered type
                // yields null for that argument.
                var parameters = configureMethodParameters?.Select(parameterInfo => host.Services.GetService(parameterInfo.ParameterType)).ToArray();

                configureMethodInfo?.Invoke(
                    GetStartupInstance<TStartup>(),
                    BindingFlags.Default,
                    null,
                    parameters,
                    CultureInfo.CurrentCulture
                );
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
