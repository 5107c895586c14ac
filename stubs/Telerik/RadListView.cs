// Stand-in for Telerik UI for .NET MAUI (not served by the NuGet registry here): only the members this app uses.

using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Telerik.Maui.Controls;

/// <summary>
/// Stacks one view per item of ItemsSource, made from ItemTemplate, in the items' order, and
/// rebuilds them when the collection changes. With a group descriptor the items are grouped by
/// that property, in order of first appearance, each group led by a GroupHeaderTemplate view
/// whose BindingContext is the group (its Key is the property's value). LayoutDefinition is only
/// carried.
/// </summary>
public class RadListView : VerticalStackLayout
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
        nameof(ItemsSource),
        typeof(IEnumerable),
        typeof(RadListView),
        propertyChanged: (list, oldValue, newValue) => ((RadListView)list).OnItemsSourceChanged(oldValue as IEnumerable, newValue as IEnumerable));

    private DataTemplate? m_itemTemplate;
    private DataTemplate? m_groupHeaderTemplate;

    public RadListView()
    {
        GroupDescriptors.CollectionChanged += (_, _) => Rebuild();
    }

    public IEnumerable? ItemsSource
    {
        get => (IEnumerable?)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public DataTemplate? ItemTemplate
    {
        get => m_itemTemplate;
        set
        {
            m_itemTemplate = value;
            Rebuild();
        }
    }

    public DataTemplate? GroupHeaderTemplate
    {
        get => m_groupHeaderTemplate;
        set
        {
            m_groupHeaderTemplate = value;
            Rebuild();
        }
    }

    public ObservableCollection<ListViewPropertyGroupDescriptor> GroupDescriptors { get; } = new();

    public ListViewLayoutBase? LayoutDefinition { get; set; }

    private void OnItemsSourceChanged(IEnumerable? oldItems, IEnumerable? newItems)
    {
        if (oldItems is INotifyCollectionChanged oldCollection)
        {
            oldCollection.CollectionChanged -= OnItemsChanged;
        }

        if (newItems is INotifyCollectionChanged newCollection)
        {
            newCollection.CollectionChanged += OnItemsChanged;
        }

        Rebuild();
    }

    /// <summary>
    /// A collection changed on another thread is followed on the list's UI thread.
    /// </summary>
    private void OnItemsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (Dispatcher is { IsDispatchRequired: true } dispatcher)
        {
            dispatcher.Dispatch(Rebuild);
        }
        else
        {
            Rebuild();
        }
    }

    private void Rebuild()
    {
        Children.Clear();
        var items = ItemsSource?.Cast<object?>().ToList() ?? new List<object?>();
        var propertyName = GroupDescriptors.FirstOrDefault()?.PropertyName;

        if (propertyName is null)
        {
            AddViews(items);
            return;
        }

        foreach (var group in items.GroupBy(item => item?.GetType().GetProperty(propertyName)?.GetValue(item)))
        {
            AddView(m_groupHeaderTemplate, new ListViewGroup(group.Key));
            AddViews(group);
        }
    }

    private void AddViews(IEnumerable<object?> items)
    {
        foreach (var item in items)
        {
            AddView(m_itemTemplate, item);
        }
    }

    private void AddView(DataTemplate? template, object? bindingContext)
    {
        var content = template?.CreateContent();
        var view = content is ListViewTemplateCell cell ? cell.View : content as View;

        if (view is not null)
        {
            view.BindingContext = bindingContext;
            Children.Add(view);
        }
    }
}

/// <summary>
/// The BindingContext of a group header.
/// </summary>
public class ListViewGroup
{
    public ListViewGroup(object? key)
    {
        Key = key;
    }

    public object? Key { get; }
}

/// <summary>
/// An item template's root; the list shows its View.
/// </summary>
public class ListViewTemplateCell
{
    public View? View { get; set; }
}

public class ListViewPropertyGroupDescriptor
{
    public string? PropertyName { get; set; }
}

public abstract class ListViewLayoutBase
{
    public double ItemLength { get; set; }
}

public class ListViewLinearLayout : ListViewLayoutBase
{
}

public class ListViewGridLayout : ListViewLayoutBase
{
    public double HorizontalItemSpacing { get; set; }

    public double VerticalItemSpacing { get; set; }

    public int SpanCount { get; set; }
}
