using Ixsalix.Waiter.Pages;

namespace Ixsalix.Waiter;

// All the pages that are routable

public partial class AppShell : Shell
{
    public AppShell()
    {
        // Builds the flyout items and their routes from the XAML.
        InitializeComponent();
    }

}
