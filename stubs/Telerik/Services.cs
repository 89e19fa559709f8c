// Stands in for Telerik UI for Blazor's service registration (AddTelerikBlazor).
using Microsoft.Extensions.DependencyInjection;

namespace Telerik.Blazor.Services
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>The components need no services of their own; this keeps the host's registration call.</summary>
        public static IServiceCollection AddTelerikBlazor(this IServiceCollection services) => services;
    }
}
