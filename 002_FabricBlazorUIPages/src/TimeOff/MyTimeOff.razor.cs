/*
 * Numbers the time-off screen's tabs, starting at 1 for the user's own requests.
 */
using Fabric.Model;
using Fabric.Model.API.Response;
using Fabric.Model.DataObjects.TimeOff;
using Fabric.ViewModels.TimeOff;
using Microsoft.AspNetCore.Components;
using static Fabric.Services.AnalyticsService;

namespace Fabric.Blazor.UI.Pages.TimeOff;

public enum TimeOffTabNumber
{
    MyRequests = 1,
    Approvals,
    AllRequests
}
