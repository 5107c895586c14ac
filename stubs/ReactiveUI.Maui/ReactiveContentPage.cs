// Stand-in for ReactiveUI.Maui (not served by the NuGet registry here): only the members this app uses.

namespace ReactiveUI.Maui;

/// <summary>
/// A ContentPage that is the view for TViewModel; setting ViewModel makes it the page's
/// BindingContext, so the page's XAML bindings read the view model.
/// </summary>
public class ReactiveContentPage<TViewModel> : ContentPage, IViewFor<TViewModel>
    where TViewModel : class
{
    public static readonly BindableProperty ViewModelProperty = BindableProperty.Create(
        nameof(ViewModel),
        typeof(TViewModel),
        typeof(ReactiveContentPage<TViewModel>),
        propertyChanged: (page, _, viewModel) => ((ReactiveContentPage<TViewModel>)page).BindingContext = viewModel);

    public TViewModel? ViewModel
    {
        get => (TViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (TViewModel?)value;
    }
}
