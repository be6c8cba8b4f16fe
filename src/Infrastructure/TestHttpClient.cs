namespace TestScenarios.Infrastructure
{
    using System.Net.Http;
    using Torvonix.LightBusinessObjects.Infrastructure;

    /// <seealso cref="Torvonix.LightBusinessObjects.Infrastructure.TorvonixHttpClientBase" />
    public class TestHttpClient : TorvonixHttpClientBase
    {
        /// <summary>
        /// Gets the HTTP client instance.
        /// </summary>
        /// <returns></returns>
        public new HttpClient GetHttpClientInstance()
        {
            // "new" hides the base member instead of overriding it. This method is reached only
            // through a TestHttpClient reference; a call through TorvonixHttpClientBase binds to the
            // base method.
            return base.GetHttpClientInstance();
        }
    }
}
