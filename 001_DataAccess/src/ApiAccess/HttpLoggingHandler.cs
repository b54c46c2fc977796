using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DataAccess.ApiAccess
{
    /// <summary>
    /// Writes each request's method, URL and reply status to the console; bodies pass untouched.
    /// </summary>
    public class HttpLoggingHandler : DelegatingHandler
    {
        public HttpLoggingHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            Console.WriteLine($"HTTP {request.Method} {request.RequestUri} -> {(int)response.StatusCode} {response.ReasonPhrase}");
            return response;
        }
    }
}
