/*
 * Sends the app's JSON, image and file requests over one lazily built, process-wide HttpClient and
 * turns the replies into typed objects with Newtonsoft.Json. GetHttpClient builds that client on
 * first use, with decompression, credential headers and a user agent. Each verb method then gets
 * the client, and most of them append the customer id stored in Xamarin.Essentials Preferences to
 * the path before sending. Post and Put send relative paths that resolve against the client's
 * BaseAddress, while Get, Delete and PostImage build absolute URIs from baseUrl. A failed status
 * raises ArgumentException with the reason phrase, or HttpRequestException from
 * EnsureSuccessStatusCode, depending on the method.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Essentials;

namespace DataAccess.ApiAccess
{
    public class ApiService : IApiService
    {
        /// <summary>
        /// Static, so every ApiService instance shares this client, and anything added to its
        /// DefaultRequestHeaders applies to every later request.
        /// </summary>
        public static HttpClient client;
        /// <summary>
        /// Read once, when the type is initialised. The LORNEFEN_API_URL environment variable wins,
        /// and otherwise the fixed fallback is used. The fallback ends in a slash, so baseUrl +
        /// "PricingToolCatalogRequest" forms a full URL.
        /// </summary>
        private static readonly string baseUrl = Environment.GetEnvironmentVariable("LORNEFEN_API_URL") ?? "https://mobileapi.pricing.example/json/reply/";

        /// <summary>
        /// Builds the shared client only while it is still null. contentType is used only on that
        /// first build, so a later caller that passes another type still gets the original Accept
        /// header. ProductName, ProductVersion and Comment are read only here, so they must be set
        /// before the first call.
        /// </summary>
        public HttpClient GetHttpClient(string contentType = "application/json")
        {
            if (client is null)
            {
                var handler = new HttpClientHandler
                {
                    ClientCertificateOptions = ClientCertificateOption.Manual
                };

                // Gzip and deflate decompression is switched on only where the platform handler
                // supports it.
                if (handler.SupportsAutomaticDecompression)
                    handler.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;


                // The network handler is wrapped in HttpLoggingHandler, so every request from this
                // client passes through that wrapper first.
                client = new HttpClient(new HttpLoggingHandler(handler))
                {
                    BaseAddress = new Uri(baseUrl)
                };

                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(contentType));

                // The key and token are HTML-encoded before they become header values, and the
                // user id is sent as its decimal text.
                client.DefaultRequestHeaders.Add("X-API-KEY", HttpUtility.HtmlEncode(apiKey));
                client.DefaultRequestHeaders.Add("X-API-TOKEN", HttpUtility.HtmlEncode(apiToken));
                client.DefaultRequestHeaders.Add("X-USER-ID", apiUserId.ToString());

                // The User-Agent gets two product tokens: name/version first, then the comment
                // value as a second product.
                ProductInfoHeaderValue productInfoHeaderAgent = new ProductInfoHeaderValue(HttpUtility.HtmlEncode(ProductName),
                    HttpUtility.HtmlEncode(ProductVersion)); //The user-agent.
                ProductInfoHeaderValue productInfoHeaderComment = new ProductInfoHeaderValue(HttpUtility.HtmlEncode(Comment));

                client.DefaultRequestHeaders.UserAgent.Add(productInfoHeaderAgent);
                client.DefaultRequestHeaders.UserAgent.Add(productInfoHeaderComment);
            }

            return client;
        }

        /// <summary>
        /// Uploads the raw bytes as the multipart form field "file", with file name TakePhoto.jpg
        /// and a JPEG content type, to baseUrl + path. No customer id is added. The JSON reply is
        /// deserialized into T1.
        /// </summary>
        public async Task<T1> PostImage<T1, T2>(byte[] imageData, string path)
        {
            var httpClient = GetHttpClient();

            string imageName = "TakePhoto.jpg";

            using (var multipartFormContent = new MultipartFormDataContent())
            {
                //Load the file and set the file's Content-Type header
                var fileStreamContent = new ByteArrayContent(imageData);
                fileStreamContent.Headers.ContentType = new MediaTypeHeaderValue("image/jpeg");

                //Add the file
                multipartFormContent.Add(fileStreamContent, name: "file", fileName: imageName);
                var response = await client.PostAsync(baseUrl + path, multipartFormContent);
                // A non-success status raises HttpRequestException here.
                response.EnsureSuccessStatusCode();
                if (response.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<T1>(response.Content.ReadAsStringAsync().Result);

                throw new ArgumentException(response.ReasonPhrase);
            }
        }
        
        /// <summary>
        /// Serializes requestObject as UTF-8 JSON, POSTs it to path relative to the client's
        /// BaseAddress, and deserializes the reply into T1.
        /// </summary>
        public async Task<T1> Post<T1, T2>(T2 requestObject, string path)
        {
            var httpClient = GetHttpClient();

            // long.MinValue means no customer is stored; UserProcessor.LogIn saves the value. With
            // custId 42, "A?x=1" becomes "A?x=1&custId=42", "A" becomes "A?custId=42", and "A/" is
            // left as "A/".
            var custId = Preferences.Get("custId", long.MinValue);
            if (custId != long.MinValue)
            {
                if (path.Contains("?"))
                    path += $"&custId={custId.ToString()}";
                else if (!path.EndsWith("/"))
                    path += $"?custId={custId.ToString()}";
            }

            var content = new StringContent(JsonConvert.SerializeObject(requestObject), Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync(path, content);
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<T1>(await response.Content.ReadAsStringAsync());
            }

            throw new ArgumentException(response.ReasonPhrase);
        }

        /// <summary>
        /// Same flow as Post, but sent with PUT.
        /// </summary>
        public async Task<T1> Put<T1, T2>(T2 requestObject, string path)
        {
            var httpClient = GetHttpClient();

            var custId = Preferences.Get("custId", long.MinValue);
            if (custId != long.MinValue)
            {
                if (path.Contains("?"))
                    path += $"&custId={custId.ToString()}";
                else if (!path.EndsWith("/"))
                    path += $"?custId={custId.ToString()}";
            }

            var content = new StringContent(JsonConvert.SerializeObject(requestObject), Encoding.UTF8, "application/json");

            var response = await httpClient.PutAsync(path, content);
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<T1>(await response.Content.ReadAsStringAsync());
            }

            throw new ArgumentException(response.ReasonPhrase);
        }

        /// <summary>
        /// Fetches an absolute URL, because new Uri throws on a relative path. It streams the body
        /// into a new temp file and returns that file's path; the file stays on disk for the
        /// caller.
        /// </summary>
        public async Task<string> DownloadFile(string path)
        {
            var httpClient = GetHttpClient();

            // Added to the shared client's default headers, so this Accept value remains for all
            // later requests.
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*"));

            var request = new HttpRequestMessage()
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(path)
            };

            var response = await httpClient.SendAsync(request);

            response.EnsureSuccessStatusCode();

            var filePath = System.IO.Path.GetTempFileName();

            // await using disposes the stream when the method ends, after the copy has finished.
            await using var fileS = new System.IO.FileStream(filePath, System.IO.FileMode.Create);

            var stream = await response.Content.ReadAsStreamAsync();

            await stream.CopyToAsync(fileS);

            return filePath;
        }

        /// <summary>
        /// GET against a caller-supplied base URL instead of baseUrl. A stored customer id is sent
        /// twice, as custId and as customerId.
        /// </summary>
        public async Task<T> Get<T>(string path, string basePath)
        {
            var custId = Preferences.Get("custId", long.MinValue);
            if (custId != long.MinValue)
            {
                if (path.Contains("?"))
                    path += $"&custId={custId.ToString()}&customerId={custId.ToString()}";
                else if (!path.EndsWith("/"))
                    path += $"?custId={custId.ToString()}&customerId={custId.ToString()}";
            }

            var httpClient = GetHttpClient();

            var request = new HttpRequestMessage()
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(basePath + path)
            };

            // Set on the shared client's default headers, so no-cache stays on every later request
            // through that client, not only this one.
            httpClient.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue()
            {
                NoCache = true
            };

            var response = await httpClient.SendAsync(request);
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }
        /// <summary>
        /// Passing withCustomerId false skips the customer parameters. Otherwise the parameters are
        /// appended as in the basePath overload, and the path is resolved against baseUrl.
        /// </summary>
        public async Task<T> Get<T>(string path, bool withCustomerId = true)
        {
            var custId = Preferences.Get("custId", long.MinValue);
            if (custId != long.MinValue && withCustomerId)
            {
                if (path.Contains("?"))
                    path += $"&custId={custId.ToString()}&customerId={custId.ToString()}";
                else if (!path.EndsWith("/"))
                    path += $"?custId={custId.ToString()}&customerId={custId.ToString()}";
            }

            var httpClient = GetHttpClient();

            var request = new HttpRequestMessage()
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(baseUrl + path)
            };

            var response = await httpClient.SendAsync(request);
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }
        /// <summary>
        /// Sends requestObject as a JSON body on a DELETE to baseUrl + path. No reply body is read;
        /// only a failed status raises ArgumentException.
        /// </summary>
        public async Task Delete<T>(T requestObject, string path)
        {
            var httpClient = GetHttpClient();

            var custId = Preferences.Get("custId", long.MinValue);
            if (custId != long.MinValue)
            {
                if (path.Contains("?"))
                    path += $"&custId={custId.ToString()}";
                else if (!path.EndsWith("/"))
                    path += $"?custId={custId.ToString()}";
            }

            var content = new StringContent(JsonConvert.SerializeObject(requestObject), Encoding.UTF8, "application/json");

            var request = new HttpRequestMessage()
            {
                Method = HttpMethod.Delete,
                RequestUri = new Uri(baseUrl + path),
                Content = content,
            };

            var response = await httpClient.SendAsync(request);
            if (!response.IsSuccessStatusCode)
            {
                throw new ArgumentException(response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Sent by GetHttpClient as X-API-KEY, X-API-TOKEN and X-USER-ID.
        /// </summary>
        private readonly string apiKey = "YOUR_API_KEY";
        private readonly string apiToken = "YOUR_API_TOKEN";
        private readonly int apiUserId = 1051;

        public ApiService()
        {

        }

        /// <summary>
        /// Static user-agent parts, read only when the shared client is first built.
        /// </summary>
        public static string ProductName = "";
        public static string ProductVersion = "";
        public static string Comment = "";
    }
}
