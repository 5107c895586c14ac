namespace Talrora.Mvvm.Navigation
{
    /// <summary>
    /// Sent once when a view model's life ends; ViewModel is null when Goto ran with no current
    /// page.
    /// </summary>
    public sealed class ViewModelResultModel
    {
        public ViewModelDialogResult DialogResult { get; set; }
        public ExtendedReactiveObject? ViewModel { get; set; }
    }
}
