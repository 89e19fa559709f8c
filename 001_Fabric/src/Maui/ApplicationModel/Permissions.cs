/*
 * Checks and requests Android runtime permissions for the nested types, each of which only names
 * its permission strings. A request that is not already granted gets a fresh code, parks a
 * completion source under that code in the shared Pending map, and asks the activity. The awaiting
 * caller resumes only when the activity passes the matching code to OnRequestPermissionsResult,
 * which removes the entry and sets the status.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using AndroidX.Core.Content;
using Microsoft.Maui.ApplicationModel;

namespace Fabric.Maui.ApplicationModel
{
    /// <summary>
    /// Runtime permissions: a request asks the activity and completes when the activity forwards
    /// the user's answer to OnRequestPermissionsResult.
    /// </summary>
    public static class Permissions
    {
        /// <summary>
        /// Open requests by code, shared by every permission type; an entry lives from RequestAsync
        /// until its result arrives.
        /// </summary>
        private static readonly ConcurrentDictionary<int, TaskCompletionSource<PermissionStatus>> Pending = new();
        private static int _nextRequestCode = 1200;

        public abstract class BasePermission
        {
            protected abstract string[] RequiredPermissions { get; }

            /// <summary>
            /// An empty permission list makes All true, so the status is Granted.
            /// </summary>
            public Task<PermissionStatus> CheckStatusAsync(Activity activity) =>
                Task.FromResult(RequiredPermissions.All(p => ContextCompat.CheckSelfPermission(activity, p) == Permission.Granted)
                    ? PermissionStatus.Granted : PermissionStatus.Denied);

            public async Task<PermissionStatus> RequestAsync(Activity activity)
            {
                if (await CheckStatusAsync(activity) == PermissionStatus.Granted)
                    return PermissionStatus.Granted;
                // Atomic, so concurrent requests never share a code; the first request gets 1201.
                var requestCode = Interlocked.Increment(ref _nextRequestCode);
                // Continuations run asynchronously, so the caller's code after the await does not
                // run inside OnRequestPermissionsResult.
                var answer = new TaskCompletionSource<PermissionStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
                // Registered before the activity is asked, so a result cannot arrive before its
                // entry exists.
                Pending[requestCode] = answer;
                activity.RequestPermissions(RequiredPermissions, requestCode);
                return await answer.Task;
            }
        }

        public class Camera : BasePermission
        {
            protected override string[] RequiredPermissions => new[] { "android.permission.CAMERA" };
        }

        public class Photos : BasePermission
        {
            protected override string[] RequiredPermissions => new[] { "android.permission.READ_MEDIA_IMAGES" };
        }

        public class Microphone : BasePermission
        {
            protected override string[] RequiredPermissions => new[] { "android.permission.RECORD_AUDIO" };
        }

        /// <summary>Completes the request of that code: granted only when every permission was.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // An unknown or already handled code is ignored; an empty result array gives Denied,
            // and so does [Granted, Denied].
            if (Pending.TryRemove(requestCode, out var answer))
                answer.TrySetResult(grantResults.Length > 0 && grantResults.All(r => r == Permission.Granted) ? PermissionStatus.Granted : PermissionStatus.Denied);
        }
    }
}
