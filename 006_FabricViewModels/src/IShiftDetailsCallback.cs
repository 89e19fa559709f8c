/*
 * Lets a screen report a shift details press with its parameters.
 */
namespace Fabric.ViewModels
{
    public interface IShiftDetailsCallback
    {
        void OnShiftDetailsPressed(ShiftDetailsParameters parameters);
    }
}
