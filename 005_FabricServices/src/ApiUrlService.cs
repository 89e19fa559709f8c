/*
 * Builds base URIs for the two API versions from host values stored in app preferences, throwing
 * when either value is null or empty.
 */
using System;

namespace Fabric.Services
{
    public class ApiUrlService : IApiUrlService
    {
        private readonly IAppPrefsService _appPrefsService;

        public ApiUrlService(IAppPrefsService appPrefsService)
        {
            _appPrefsService = appPrefsService;
        }

        public Uri ResolveV4ApiUrl()
        {
            var url = _appPrefsService.V4ApiUrl;
			if (string.IsNullOrEmpty(url))
            {
                throw new Exception("V4ApiUrl not set");
            }

            // Prepends the scheme, so the stored value is read as a host and optional path with no
            // scheme; Uri throws if the result does not parse.
            return new Uri("https://" + url);
        }

        public Uri ResolveV3ApiUrl()
        {
            var url = _appPrefsService.V3ApiUrl;
			if (string.IsNullOrEmpty(url))
            {
                throw new Exception("V3ApiUrl not set");
            }

            return new Uri("https://" + url);
        }
    }
}
