// Stand-in for Telerik UI for .NET MAUI (not served by the NuGet registry here): only the members this app uses.

namespace Telerik.Maui.Controls.Compatibility;

public static class TelerikAppBuilderExtensions
{
    /// <summary>
    /// Nothing to set up for the stand-in controls; returns the builder for chaining.
    /// </summary>
    public static MauiAppBuilder UseTelerik(this MauiAppBuilder builder)
    {
        return builder;
    }
}
