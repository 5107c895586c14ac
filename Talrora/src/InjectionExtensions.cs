/*
 * Registers the serial collector and SerialDevice as transient services; TryAdd keeps any
 * registration already present for those types, so callers can register their own beforehand.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Talrora.Device.Serial;

namespace Talrora
{

    public static class InjectionExtensions
    {

        public static IServiceCollection AddSerial(this IServiceCollection services)
        {
            services.TryAddTransient<ISerialDataCollector, SerialDataCollector>();
            services.TryAddTransient<SerialDevice>();
            return services;
        }

    }

}
