/*
 * Refit declaration of the v4 mobile authentication call, which posts a serialized Request and
 * returns a Response.
 */
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Timers;
using Refit;

namespace Fabric.Services.Data
{
  internal interface IApiServiceBase
  {
    [Post("/api/v4/MobileAuthentication")]
    Task<Response> GetToken([Body(BodySerializationMethod.Serialized)] Request request);
  }
}
