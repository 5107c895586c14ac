/*
 * Start page whose injected view model is set before InitializeComponent, so the XAML bindings see
 * it from the start.
 */
using Ixsalix.Waiter.ViewModels;
using Microsoft.Maui.Controls.Xaml;
using ReactiveUI;
using ReactiveUI.Maui;

namespace Ixsalix.Waiter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ReactiveContentPage<MainViewModel>
    {
        public MainPage(MainViewModel viewModel)
        {
            ViewModel = viewModel;
            InitializeComponent();
            this.WhenActivated(_ =>
            {

            });

        }

        async void LoginButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Uses the route registered in DependencyInjectionHelpers.
            await Shell.Current.GoToAsync("CustomerOrderPage");
        }
    }
}
