/*
 * Holds the two parameters BlazorPage supplies by name when it adds this component as root.
 */
using Fabric.Blazor.UI;
using Fabric.Blazor.UI.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace Fabric.Blazor.Host
{
    public partial class Main
    {
        [Parameter]
        public IBlazorHostAccess HostAccess { get; set; }

        [Parameter]
        public string StartPath { get; set; }
    }
}
