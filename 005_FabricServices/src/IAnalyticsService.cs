/*
 * Analytics interface. Most methods take a feature and a property and name the kind of event, such
 * as show, tap, success or failure. Custom also takes a value and has a plain-string overload.
 * SendTraces is the only asynchronous member. The approval provider calls the enum form of Custom
 * before its API requests.
 */
using System.Threading.Tasks;

namespace Fabric.Services
{
    public interface IAnalyticsService
    {
        void Show(AnalyticsService.Feature feature);

        void Show(AnalyticsService.Feature feature, bool hasInternetConnection);

        void Tap(AnalyticsService.Feature feature, AnalyticsService.Property property);

        void Select(AnalyticsService.Feature feature, AnalyticsService.Property property);

        void Success(AnalyticsService.Feature feature, AnalyticsService.Property property);

        void Failure(AnalyticsService.Feature feature, AnalyticsService.Property property);

        void Complete(AnalyticsService.Feature feature, AnalyticsService.Property property);

        void Changed(AnalyticsService.Feature feature, AnalyticsService.Property property);

        void Update(AnalyticsService.Feature feature, AnalyticsService.Property property);

        void Custom(AnalyticsService.Feature feature, AnalyticsService.Property property,
            AnalyticsService.Value value);

        void Custom(string feature, string property, string value);

        Task SendTraces();
    }
}
