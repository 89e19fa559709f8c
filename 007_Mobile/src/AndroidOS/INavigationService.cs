/*
 * Adds a Setup call taking the owning Fragment to the shared navigation contract.
 */
using AndroidX.Fragment.App;

namespace Mobile.AndroidOS
{
    public interface INavigationService : Fabric.Services.INavigationService
    {
        void Setup(Fragment owner);
    }

}
