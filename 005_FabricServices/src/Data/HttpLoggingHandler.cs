/*
 * Times each HTTP request through the handler chain and writes one debug line with its method,
 * address, status code and elapsed milliseconds.
 */
using Fabric.Base;
using System.Net.Http;

namespace Fabric.Services.Data
{
    /// <summary>
    /// Logs each request's method, address, status and time.
    /// </summary>
    public class HttpLoggingHandler : DelegatingHandler
    {
        public HttpLoggingHandler() : this(null)
        {
        }

        /// <summary>
        /// A null inner handler falls back to a new HttpClientHandler.
        /// </summary>
        public HttpLoggingHandler(HttpMessageHandler innerHandler) : base(innerHandler ?? new HttpClientHandler())
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var started = DateTime.UtcNow;
            var response = await base.SendAsync(request, cancellationToken);
            // A GET answered 200 after 35.4 ms logs as HTTP:GET <address> 200 35ms. If sending
            // throws, nothing is logged.
            LogHost.Default.Debug($"HTTP:{request.Method} {request.RequestUri} {(int)response.StatusCode} {(DateTime.UtcNow - started).TotalMilliseconds:0}ms");
            return response;
        }
    }
}
