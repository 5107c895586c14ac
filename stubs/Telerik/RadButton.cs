// Stand-in for Telerik UI for .NET MAUI (not served by the NuGet registry here): only the members this app uses.

namespace Telerik.Maui.Controls;

/// <summary>
/// MAUI's Button as it is: Text, colours, Command and CommandParameter.
/// </summary>
public class RadButton : Button
{
}
