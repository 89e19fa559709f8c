/*
 * A fragment that exposes its view-model id and is told when a screen is dismissed.
 */
using AndroidX.Fragment.App;

namespace Mobile.AndroidOS.Views
{
    public interface IBaseFragment
    {
        string ViewModelId();
        void ScreenDismissed(string screen, string extras);
    }
}
