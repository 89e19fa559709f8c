/*
 * A fragment with a single call asking the sign-in screen to show an error.
 */
namespace Mobile.AndroidOS.Views
{
    public interface ISignInFragment
    {
        void ShowError();
    }
}
