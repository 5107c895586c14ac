/*
 * The login command navigates to TableSelectPage by an absolute "///" route, which replaces the
 * Shell navigation stack.
 */
using ReactiveUI;

using System;
using System.Reactive;

namespace Ixsalix.Waiter.ViewModels;

public sealed class MainViewModel : MauiReactiveObject
{
    public ReactiveCommand<Unit, Unit> LoginCommand { get; set; }

    public MainViewModel()
    {
        LoginCommand = ReactiveCommand.Create<Unit>(async _ => await Shell.Current.GoToAsync("///TableSelectPage"));
    }
}
