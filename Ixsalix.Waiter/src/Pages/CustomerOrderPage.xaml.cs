/*
 * Hosts the injected customer order view model in a ReactiveUI MAUI page.
 */
using Ixsalix.Waiter.ViewModels;
using ReactiveUI;
using ReactiveUI.Maui;

namespace Ixsalix.Waiter.Pages;

public partial class CustomerOrderPage : ReactiveContentPage<CustomerOrderViewModel> {
    public CustomerOrderPage(CustomerOrderViewModel viewModel) {

        // Assigned before InitializeComponent so the XAML's bindings have the view model when
        // created.
        ViewModel = viewModel;

        InitializeComponent();

        this.WhenActivated(t => {
        });
    }
}
