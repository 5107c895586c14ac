/*
 * Outcome codes sent with a view model's result; Navigator uses None when Goto ends a page.
 */
namespace Talrora.Mvvm.Navigation
{
    public enum ViewModelDialogResult
    {
        None,
        OK,
        Cancel,
        Close
    }
}
