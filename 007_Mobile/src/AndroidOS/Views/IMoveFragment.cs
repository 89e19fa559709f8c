/*
 * A fragment that receives a confirmation message for the move screen.
 */
namespace Mobile.AndroidOS.Views
{
    public interface IMoveFragment
    {
        void SetConfirmMessage(string message);
    }
}
