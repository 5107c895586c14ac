// Stand-in for Telerik UI for .NET MAUI (not served by the NuGet registry here): only the members this app uses.

using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Telerik.Maui.Controls;

public class NotifyPropertyChangedBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
