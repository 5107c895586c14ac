/*
 * Application root: the container-built constructor keeps the service provider for later lookups,
 * loads its XAML, then shows the shell as the main page.
 */
using Ixsalix.Waiter.WaiterDb;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Xaml;
using ReactiveUI.Maui;

namespace Ixsalix.Waiter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public IServiceProvider? ServiceProvider { get; set; }

        public App(IServiceProvider serviceProvider)
        {
            InitializeComponent();

            ServiceProvider = serviceProvider;
            MainPage = new AppShell();
        }
    }
}
