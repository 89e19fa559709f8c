/*
 * Returns a job clock serial and sets the identify text and assign visibility.
 */
namespace Mobile.AndroidOS.Views
{
    public interface IIdentifyFragment
    {
        string GetJobClockSerial();
        void SetIdentifyMessage(string message);
        void SetIsAssignVisible(bool isVisible);
    }
}
