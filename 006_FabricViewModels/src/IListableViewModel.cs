/*
 * Exposes the observable list of items that a list screen shows.
 */
using Fabric.Model.DataObjects;

namespace Fabric.ViewModels
{
    public interface IListableViewModel<T>
    {
        ObservableList<T> Items { get; }
    }
}
