/*
 * Drives the order screen by projecting the shift's products into button view models and the
 * basket's lines into basket view models. Each projection is a DynamicData pipeline that runs on
 * the main thread and fills a read-only bound collection. While the view is active, it starts the
 * product and machine node caches and copies the basket's table name into CurrentTable. Adding a
 * product writes into the shared basket, and the basket's change stream then refreshes Basket and
 * TotalPrice. Aborting or committing clears the basket and navigates one level back.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using DynamicData;
using ReactiveUI;

using Talrora.Mvvm;
using Talrora.Shop;

using Ixsalix.Waiter.Baskets;
using Ixsalix.Waiter.Caches;
using Ixsalix.Waiter.ViewModels.Items;

namespace Ixsalix.Waiter.ViewModels;

public sealed class CustomerOrderViewModel : MauiReactiveObject
{
    private readonly ReadOnlyObservableCollection<ProductButtonViewModel> m_products;
    private readonly ReadOnlyObservableCollection<ProductInBasketViewModel> m_basket;

    public ReadOnlyObservableCollection<ProductButtonViewModel> Products => m_products;
    public ReadOnlyObservableCollection<ProductInBasketViewModel> Basket => m_basket;

    public string TotalPrice
    {
        get => GetOrDefault<string>();
        set => RaiseAndSetIfChanged(value);
    }

    public string CurrentTable
    {
        get => GetOrDefault<string>();
        set => RaiseAndSetIfChanged(value);
    }

    public ReactiveCommand<Guid, Unit> AddProductToBasketCommand { get; set; }
    public ReactiveCommand<Unit, Unit> AbortOrderCommand { get; set; }
    public ReactiveCommand<Unit, Unit> CommitOrderCommand { get; set; }

    public CustomerOrderViewModel(IShiftProductCache shiftProductCache, IProductBasket productBasket, IMachineNodeCache machineNodeCache)
    {
        // The caches run only while the view is active, because their Start handles and the table
        // subscription are disposed on deactivation. The pipelines below are tied to
        // ObjectDisposables instead, so they outlive a deactivation.
        this.WhenActivated(disposables =>
        {
            shiftProductCache.Start().DisposeWith(disposables);
            machineNodeCache.Start().DisposeWith(disposables);

            productBasket.WhenAnyValue(s => s.TableModel)
                .Subscribe(s => CurrentTable = s?.Name ?? "Geen tafel")
                .DisposeWith(disposables);

            Disposable.Empty.DisposeWith(disposables);
        });

        var colorConverter = new Microsoft.Maui.Graphics.Converters.ColorTypeConverter();

        // ObserveOn keeps collection updates on the UI thread. When a changeset holds more than 25
        // changes, the bound collection is reset instead of applying each change.
        shiftProductCache.ItemCache.Connect()
            .ObserveOn(RxApp.MainThreadScheduler)
            .Transform(i => new ProductButtonViewModel()
            {
                Id = i.Id,
                Category = i.Category,
                Caption = i.Name,
                Price = i.Price,
                ForegroundColor = (Microsoft.Maui.Graphics.Color)colorConverter.ConvertFromInvariantString(i.ForegroundColor),
                BackgroundColor = (Microsoft.Maui.Graphics.Color)colorConverter.ConvertFromInvariantString(i.BackgroundColor)
            })
            .DisposeMany()
            .Bind(out m_products, 25)
            .Subscribe()
            .DisposeWith(ObjectDisposables);

        productBasket.ItemCache.Connect()
            .ObserveOn(RxApp.MainThreadScheduler)
            .Transform(i => new ProductInBasketViewModel()
            {
                Id = i.Id,
                Caption = i.Name,
                UnitPrice = i.UnitPrice,
                Amount = i.Amount,
                TransactionType = i.TransactionType
            })
            .DisposeMany()
            .Bind(out m_basket, 25)
            .Do(_ => TotalPrice = $"{productBasket.ItemCache.Items.Sum(i => i.UnitPrice * i.Amount):F2}")
            .Subscribe()
            .DisposeWith(ObjectDisposables);

        AddProductToBasketCommand = ReactiveCommand.Create<Guid>((id) =>
        {
            // The id comes from a product button, so the caption and price are read back from the
            // bound Products collection.
            var product = Products.FirstOrDefault(i => i.Id == id);
            productBasket.AddOrUpdate(id, product.Caption, product.Price, 1, 1);
        });

        AbortOrderCommand = ReactiveCommand.Create<Unit>(async _ =>
        {
            productBasket.Clear();
            await Microsoft.Maui.Controls.Shell.Current.GoToAsync("..");
        });

        CommitOrderCommand = ReactiveCommand.Create<Unit>(async _ =>
        {
            productBasket.Clear();
            await Microsoft.Maui.Controls.Shell.Current.GoToAsync("..");
        });
    }
}
