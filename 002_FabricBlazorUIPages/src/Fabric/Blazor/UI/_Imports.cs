/*
 * An empty component class that adds no rendering or behaviour of its own.
 */
using Microsoft.AspNetCore.Components;

namespace Fabric.Blazor.UI
{
    public class _Imports : ComponentBase
    {
    }
}
