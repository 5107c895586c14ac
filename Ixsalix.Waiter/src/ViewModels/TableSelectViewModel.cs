/*
 * Lists the tables from the table cache and lets the user pick one for an order. The cache runs
 * only while the view is active, and its items are projected to TableViewModel on the main thread.
 * Selecting a table stores its model in the shared basket before CustomerOrderPage opens, and that
 * page reads the table name from the basket.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using DynamicData;
using ReactiveUI;

using Ixsalix.Waiter.Baskets;
using Ixsalix.Waiter.Caches;
using Ixsalix.Waiter.ViewModels.Items;

namespace Ixsalix.Waiter.ViewModels;

public sealed class TableSelectViewModel : MauiReactiveObject
{
    private readonly ReadOnlyObservableCollection<TableViewModel> m_tables;

    public ReadOnlyObservableCollection<TableViewModel> Tables => m_tables;

    public ReactiveCommand<Guid, Unit> SelectTableCommand { get; set; }

    public TableSelectViewModel(ITableCache tableCache, IProductBasket productBasket)
    {
        this.WhenActivated(disposables =>
        {
            tableCache.Start().DisposeWith(disposables);

            Disposable.Empty.DisposeWith(disposables);
        });

        SelectTableCommand = ReactiveCommand.Create<Guid>(async (id) =>
        {
            // An id that is not in the cache yields null, which CustomerOrderViewModel then shows
            // as its no-table text.
            var table = tableCache.ItemCache.Items.FirstOrDefault(i => i.Id == id);

            productBasket.TableModel = table;
            
            // This is a relative route, so the order page is pushed above this one, and its ".."
            // navigation returns here.
            await Shell.Current.GoToAsync("/CustomerOrderPage");
        });

        tableCache.ItemCache.Connect()
            .ObserveOn(RxApp.MainThreadScheduler)
            .Transform(i => new TableViewModel()
            {
                Id = i.Id,
                Code = i.Code,
                Name = i.Name,
                Weight = i.Weight
            })
            .DisposeMany()
            .Bind(out m_tables, 25)
            .Subscribe()
            .DisposeWith(ObjectDisposables);
    }
}
