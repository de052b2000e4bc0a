/*
 * Exchanges JSON with an HTTP endpoint synchronously. Each call creates and disposes its own
 * HttpClient and blocks on the async calls with .Result. POST bodies are serialized with
 * camel-case property names, while responses are deserialized with default settings. Any
 * non-success status becomes a TernException that carries the raw response body.
 */
namespace Lannera.VSPlugin.Core.Source.Infrastructure.Net
{
    #region

    using System;
    using System.Net.Http;
    using Contracts.Infrastructure;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;
    using Resources;
    using Services.Tern;
    using Utils;

    #endregion

    public class SimpleHttpClient : IHttpClient
    {
        public SimpleHttpClient(ILoggerProvider loggerProvider)
        {
            _logger = loggerProvider.GetLogger(GetType());
        }

        public void PostJson<T>(string requestUri, T data)
        {
            // The response is deserialized as object and thrown away, but a non-success status
            // still throws.
            PostJson<object, T>(requestUri, data);
        }

        public T1 PostJson<T1, T2>(string requestUri, T2 data)
        {
            using (var client = new HttpClient())
            {
                // The arguments are validated here, after the HttpClient exists but before any
                // request is sent.
                var content = CreateContent(requestUri, data);
                // .Result blocks the calling thread, and a faulted task surfaces as an
                // AggregateException.
                var response = client.PostAsync(requestUri, content).Result;
                var responseContent = response.Content.ReadAsStringAsync().Result;
                // Only PostJson logs the body. GetJson does not.
                _logger.Debug(responseContent);

                if (!response.IsSuccessStatusCode)
                {
                    // The body goes both into the formatted message and, whole, into TernMessage.
                    throw new TernException(string.Format(Errors.TernError, responseContent, null))
                    {
                        TernMessage = responseContent
                    };
                }

                return JsonConvert.DeserializeObject<T1>(responseContent);
            }
        }

        public T GetJson<T>(string uri)
        {
            using (var client = new HttpClient())
            {
                var response = client.GetAsync(uri).Result;
                var responseContent = response.Content.ReadAsStringAsync().Result;
                
                if (!response.IsSuccessStatusCode)
                {
                    throw new TernException(string.Format(Errors.TernError, responseContent, null))
                    {
                        TernMessage = responseContent
                    };
                }

                return JsonConvert.DeserializeObject<T>(responseContent);
            }
        }

        /// <summary>
        /// The checks run in order: a null or empty URI, then null data, then the URI shape. A
        /// relative URI such as "api/files" therefore fails with InvalidOperationException, while a
        /// null URI fails with ArgumentNullException.
        /// </summary>
        private static StringContent CreateContent<T>(string requestUri, T data)
        {
            if (requestUri.IsNullOrEmpty())
            {
                throw new ArgumentNullException("requestUri");
            }

            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (!Uri.IsWellFormedUriString(requestUri, UriKind.Absolute))
            {
                throw new InvalidOperationException(string.Format(Errors.InvalidRequestUri, requestUri));
            }

            // Camel casing turns a property such as SdkLocation into "sdkLocation".
            var json = JsonConvert.SerializeObject(data, new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            });

            var content = new StringContent(json);

            return content;
        }

        private readonly ILogger _logger;
    }
}
