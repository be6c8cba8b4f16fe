// Stand-in for the platform's light client (Torvonix.LightBusinessObjects): its HTTP client, answered by the in-process server.
namespace Torvonix.LightBusinessObjects.Infrastructure
{
    using System;
    using System.Net.Http;
    using Torvonix.Foundation.Server;

    /// <summary>
    /// The base of the clients of the platform's HTTP API.
    /// </summary>
    public abstract class TorvonixHttpClientBase
    {
        /// <summary>
        /// An HTTP client whose requests the in-process server answers, with no socket.
        /// </summary>
        /// <returns>The HTTP client</returns>
        public HttpClient GetHttpClientInstance()
        {
            return new HttpClient(new HttpApiServer()) { BaseAddress = new Uri("http://localhost/") };
        }
    }
}
