/*
 * Reactive MAUI page for picking a table; its view model comes from the constructor and is set
 * before InitializeComponent builds the layout.
 */
using Ixsalix.Waiter.ViewModels;
using ReactiveUI;
using ReactiveUI.Maui;

namespace Ixsalix.Waiter.Pages;

public partial class TableSelectPage : ReactiveContentPage<TableSelectViewModel> {
    public TableSelectPage(TableSelectViewModel viewModel) {

        ViewModel = viewModel;

        InitializeComponent();

        this.WhenActivated(t => {
        });
    }
}
