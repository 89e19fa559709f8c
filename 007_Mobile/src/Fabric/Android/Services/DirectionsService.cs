/*
 * Opens a map application on the device to search for a free-text address, doing nothing when no
 * installed app can handle the geo view intent.
 */
using Android.Content;
using Android.Net;
using Fabric.Services.Interfaces;

namespace Fabric.Android.Services
{
    public class DirectionsService : IDirectionsService
    {
        public DirectionsService(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public void GetDirectionsTo(string address)
        {
            Uri gmmIntentUri = Uri.Parse("geo:0,0?q=" + Uri.Encode(address));
            Intent mapIntent = new Intent(Intent.ActionView, gmmIntentUri);
            // Required when starting an activity from a context that may not be an Activity.
            mapIntent.SetFlags(ActivityFlags.NewTask);
            if (mapIntent.ResolveActivity(Context.PackageManager) != null)
            {
                Context.StartActivity(mapIntent);
            }
        }
    }
}
