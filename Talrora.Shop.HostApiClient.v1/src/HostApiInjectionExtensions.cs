/*
 * Registers typed HTTP clients for the host API in a dependency injection container, all pointed
 * at one base address. AddHostApi is the only member. It makes fifteen AddHttpClient calls, each
 * pairing an interface with its implementing class, so consumers can ask for the interface and get
 * an instance with its HttpClient supplied by the client factory.
 */
namespace Talrora.Shop.HostApiClient.v1
{
    using System;

    using Microsoft.Extensions.DependencyInjection;

    public static class HostApiInjectionExtensions
    {
        /// <summary>
        /// Call once during service setup, before the container is built. The same baseAddress
        /// string is captured by every configure lambda below, so all clients share one host.
        /// </summary>
        public static void AddHostApi(this IServiceCollection services, string baseAddress)
        {
            // The lambda runs each time the factory creates this client, not here. So a null,
            // malformed or relative baseAddress only throws when a client is first resolved. new
            // Uri needs an absolute address.
            services.AddHttpClient<ICashWithdrawalClient, CashWithdrawalClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<IInfoClient, InfoClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<IUsersClient, UsersClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<IShiftProductsClient, ShiftProductsClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<IShiftsClient, ShiftsClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<IConfigurationClient, ConfigurationClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<IProductTransactionsClient, ProductTransactionsClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<IDomainDataClient, DomainDataClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<IDustBagsClient, DustBagsClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<ISafeDepositsClient, SafeDepositsClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<ISupplyBagsClient, SupplyBagsClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<IStockClient, StockClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<ILocksClient, LocksClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<ITextMessageClient, TextMessageClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });

            services.AddHttpClient<IShiftReportDataRepositoryClient, ShiftReportDataRepositoryClient>(client =>
            {
                client.BaseAddress = new Uri(baseAddress);
            });
        }
    }
}
