// Stand-in for Telerik UI for .NET MAUI (not served by the NuGet registry here): only the members this app uses.

namespace Telerik.Maui.Controls;

/// <summary>
/// Shows its TabViewItems one under the other, all at once; there is no tab strip.
/// </summary>
public class RadTabView : VerticalStackLayout
{
}

/// <summary>
/// One tab: its content is its child view; HeaderText is carried, not drawn.
/// </summary>
public class TabViewItem : ContentView
{
    public string? HeaderText { get; set; }
}
