/*
 * Extension methods on a Telerik notification that each build a NotificationModel with a text and
 * theme color, then show it and auto-close it after 5000 milliseconds. The localization and
 * connectivity services are passed in on each call and are not kept.
 */
using System;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Microsoft.AspNetCore.Components.Forms;

using Fabric.Services;

namespace Fabric.Blazor.UI
{
    public static class TelerikNotificationExtensions
    {
        public static void ShowSuccess(this TelerikNotification notification, string message)
        {
            // The message is shown exactly as given, without localization.
            notification.Show(new NotificationModel { Text = message, ThemeColor = "success", CloseAfter = 5000 });
        }

        public static void ShowError(this TelerikNotification notification, string message)
        {
            notification.Show(new NotificationModel { Text = message, ThemeColor = "error", CloseAfter = 5000 });
        }

        public static void ShowWarning(this TelerikNotification notification, string message)
        {
            notification.Show(new NotificationModel { Text = message, ThemeColor = "warning", CloseAfter = 5000 });
        }

        public static void ShowConnectivityWarning(this TelerikNotification notification, ILocalizationService localizationService)
        {
            // This is the same localized text that ShowException picks for a ServiceException
            // while offline.
            notification.Show(new NotificationModel { Text = localizationService.Localize("Internet not available."), ThemeColor = "warning", CloseAfter = 5000 });
        }

        public static void ShowException(this TelerikNotification notification, Exception exception, IConnectivityService connectivityService, ILocalizationService localizationService)
        {
            string t;
            // Only a ServiceException raised while HasConnectivity is false gets the offline text.
            // Any other exception, or a ServiceException while online, gets the generic retry
            // text, and the exception's own message is never shown.
            if (exception is ServiceException && connectivityService.HasConnectivity == false) t = localizationService.Localize("Internet not available.");
            else t = localizationService.Localize("There was a problem, try again.");

            // Both outcomes use the warning color, not error.
            notification.Show(new NotificationModel { Text = t, ThemeColor = "warning", CloseAfter = 5000 });
        }
    }
}
