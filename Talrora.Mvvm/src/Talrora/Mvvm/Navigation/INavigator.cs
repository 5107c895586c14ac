/*
 * Navigation over ExtendedReactiveObject view models: Goto opens a view model and can keep the
 * current one on a back stack. Pop returns to an earlier one with a dialog result. Connect exposes
 * the result sent when a view model's life ends.
 */
using System;

namespace Talrora.Mvvm.Navigation
{
    public interface INavigator
    {
        TViewModel Goto<TViewModel>(Boolean pushCurrent) where TViewModel : ExtendedReactiveObject;
        ExtendedReactiveObject Goto(Type viewModelType, Boolean pushCurrent);

        void Pop(ViewModelDialogResult dialogResult = ViewModelDialogResult.None);
        TViewModel Pop<TViewModel>(ViewModelDialogResult dialogResult = ViewModelDialogResult.None) where TViewModel : ExtendedReactiveObject;
        ExtendedReactiveObject Pop(Type viewModelType, ViewModelDialogResult dialogResult = ViewModelDialogResult.None);

        IObservable<ViewModelResultModel> Connect();
        IObservable<ViewModelResultModel> Connect(ExtendedReactiveObject viewModel);

        /// <summary>
        /// True when the given object is the view model currently shown.
        /// </summary>
        bool IsActive(object viewModel);
    }
}
