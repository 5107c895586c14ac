/*
 * Tests two hosting extensions. UseStartup builds a Startup from the host's configuration and adds
 * its services, and InvokeConfigure calls its Configure with parameters taken from the built host.
 * RegisterViews scans an assembly for IViewFor views and adds each view and its view model, as
 * singletons when listed and as transient otherwise.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using ReactiveUI;

namespace Talrora.Mvvm.Tests;

public class HostingTests
{
    public sealed class Clock { }

    /// <summary>
    /// The Startup is created by the host builder, not by the test, so what it receives is kept in
    /// static fields for the test to read.
    /// </summary>
    public sealed class Startup
    {
        public static IConfiguration Configuration;
        public static Clock Configured;

        public Startup(IConfiguration configuration) => Configuration = configuration;

        public void ConfigureServices(IServiceCollection services) => services.AddSingleton<Clock>();

        /// <summary>
        /// The Clock parameter has to come from the host's services, so it is the singleton that
        /// ConfigureServices added.
        /// </summary>
        public void Configure(Clock clock) => Configured = clock;
    }

    [Fact]
    public void UseStartup_registers_its_services_and_InvokeConfigure_resolves_Configure_parameters()
    {
        using var host = new HostBuilder().UseStartup<Startup>().Build();
        host.InvokeConfigure<Startup>();

        Assert.NotNull(Startup.Configuration);
        // The same instance shows Configure got the container's singleton, not a new Clock.
        Assert.Same(host.Services.GetRequiredService<Clock>(), Startup.Configured);
    }

    public sealed class MenuViewModel { }
    public sealed class OrderViewModel { }
    public sealed class MenuView : IViewFor<MenuViewModel>
    {
        public MenuViewModel ViewModel { get; set; }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (MenuViewModel)value; }
    }
    public sealed class OrderView : IViewFor<OrderViewModel>
    {
        public OrderViewModel ViewModel { get; set; }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (OrderViewModel)value; }
    }
    /// <summary>
    /// This abstract view and the open generic OpenView below are in the scanned assembly too; the
    /// count of four shows that neither is registered.
    /// </summary>
    public abstract class AbstractView : IViewFor<OrderViewModel>
    {
        public OrderViewModel ViewModel { get; set; }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (OrderViewModel)value; }
    }
    public sealed class OpenView<T> : IViewFor<T> where T : class
    {
        public T ViewModel { get; set; }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (T)value; }
    }

    [Fact]
    public void RegisterViews_registers_closed_views_and_their_view_models_with_the_listed_ones_as_singletons()
    {
        var services = new ServiceCollection();
        // The listed view and view model become singletons; every other closed view found, with
        // its view model, is transient.
        services.RegisterViews(typeof(HostingTests).Assembly, new[] { typeof(MenuView), typeof(MenuViewModel) });

        var lifetimes = services.ToDictionary(d => d.ServiceType, d => d.Lifetime);
        Assert.Equal(ServiceLifetime.Singleton, lifetimes[typeof(MenuView)]);
        Assert.Equal(ServiceLifetime.Singleton, lifetimes[typeof(MenuViewModel)]);
        Assert.Equal(ServiceLifetime.Transient, lifetimes[typeof(OrderView)]);
        Assert.Equal(ServiceLifetime.Transient, lifetimes[typeof(OrderViewModel)]);
        // Two views and their two view models, and nothing else from the whole test assembly.
        Assert.Equal(4, services.Count);
    }
}
