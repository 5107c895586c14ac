/*
 * An empty view model with no state and no commands.
 */
using Talrora.Mvvm;

namespace Ixsalix.Waiter.ViewModels;

public sealed class ProductSelectViewModel : ExtendedReactiveObject
{
    public ProductSelectViewModel()
    {

    }
}
