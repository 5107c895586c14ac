/*
 * Holds the view model being shown and lets the navigator prepare resources for a view model type.
 */
using ReactiveUI;

using System;

namespace Talrora.Mvvm.Navigation
{
    public interface IPageHost
    {
        ExtendedReactiveObject? CurrentViewModel { get; set; }

        void EnsureViewModelResource(Type viewModelType);
    }
}
