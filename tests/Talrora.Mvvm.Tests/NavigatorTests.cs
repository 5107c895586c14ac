/*
 * Tests Navigator with a fake page host that records which view model types it was asked to
 * prepare, and pages that record being disposed. Goto with true keeps the current page on a stack,
 * Goto with false ends it, and Pop goes back to the stacked one; each end is reported to Connect
 * subscribers with a dialog result.
 */
using Microsoft.Extensions.DependencyInjection;
using Talrora.Mvvm.Navigation;

namespace Talrora.Mvvm.Tests;

public class NavigatorTests
{
    public class Page : ExtendedReactiveObject
    {
        public bool Disposed;
        protected override void Dispose(bool disposing) { Disposed = true; base.Dispose(disposing); }
    }

    public sealed class ListPage : Page { }

    public sealed class DetailPage : Page { }

    private sealed class PageHost : IPageHost
    {
        public ExtendedReactiveObject CurrentViewModel { get; set; }
        public readonly List<Type> Ensured = new();
        /// <summary>
        /// Records in call order each view model type that Goto prepared.
        /// </summary>
        public void EnsureViewModelResource(Type viewModelType) => Ensured.Add(viewModelType);
    }

    [Fact]
    public void Goto_pushes_or_ends_the_current_page_and_Pop_restores_the_previous_one()
    {
        var host = new PageHost();
        var services = new ServiceCollection().AddTransient<ListPage>().AddTransient<DetailPage>().BuildServiceProvider();
        var navigator = new Navigator(services, host);

        // With nothing current, going to the list page with false just shows it.
        var list = navigator.Goto<ListPage>(false);
        var detail = navigator.Goto<DetailPage>(true);
        Assert.Same(detail, host.CurrentViewModel);
        Assert.Equal(new[] { typeof(ListPage), typeof(DetailPage) }, host.Ensured);

        var results = new List<(ViewModelDialogResult, bool)>();
        // Disposed is read when the result arrives; the expected false shows the result is
        // reported before the page is disposed.
        navigator.Connect(detail).Subscribe(r => results.Add((r.DialogResult, ((Page)r.ViewModel).Disposed)));
        // Pop hands OK to the subscriber, disposes the detail page and makes the stacked list page
        // current again.
        navigator.Pop(ViewModelDialogResult.OK);

        Assert.Same(list, host.CurrentViewModel);
        Assert.True(navigator.IsActive(list));
        Assert.Equal(new[] { (ViewModelDialogResult.OK, false) }, results);
        Assert.True(detail.Disposed);

        // Connect with no page reports any page that ends; Goto with false ends the list page with
        // the None result and then disposes it.
        navigator.Connect().Subscribe(r => results.Add((r.DialogResult, ((Page)r.ViewModel).Disposed)));
        navigator.Goto<DetailPage>(false);
        Assert.Equal((ViewModelDialogResult.None, false), results[1]);
        Assert.True(list.Disposed);

        // Nothing stacked: Pop leaves the current page.
        var current = host.CurrentViewModel;
        navigator.Pop(ViewModelDialogResult.Cancel);
        Assert.Same(current, host.CurrentViewModel);
    }
}
