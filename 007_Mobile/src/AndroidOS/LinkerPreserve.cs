using Android.Views;
using Android.Widget;

namespace Mobile.AndroidOS
{
    // See: https://docs.microsoft.com/en-us/xamarin/cross-platform/app-fundamentals/databinding/customizing-the-linker
    //
    // Referencing these members keeps the linker from removing them in release builds.
    //
    internal static class LinkerPreserve
    {
        /// <summary>
        /// Never meant to run; it only references members so the linker keeps them. If it is
        /// called, the first null access throws before the explicit exception is reached.
        /// </summary>
        public static void KeepTheseMethods()
        {
            ((View)null).Visibility = ViewStates.Gone;
            ((View)null).Background = null;
            ((TextView)null).TextFormatted = null;
            _ = ((ImageView)null).Drawable;
            _ = ((AdapterView)null).SelectedItemPosition;

            throw new System.Exception("Don't actually call this!");
        }
    }
}
