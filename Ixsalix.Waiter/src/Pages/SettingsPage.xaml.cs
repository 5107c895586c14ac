/*
 * Reactive MAUI page that takes its view model from the constructor and sets it before
 * InitializeComponent builds the layout.
 */
using Ixsalix.Waiter.ViewModels;
using ReactiveUI;
using ReactiveUI.Maui;

namespace Ixsalix.Waiter.Pages;

public partial class SettingsPage : ReactiveContentPage<SettingsViewModel> {
    public SettingsPage(SettingsViewModel viewModel) {

        ViewModel = viewModel;

        InitializeComponent();

        this.WhenActivated(t => {
        });
    }
}
