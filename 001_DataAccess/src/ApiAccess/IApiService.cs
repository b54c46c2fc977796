/*
 * Declares an asynchronous HTTP contract: a client factory, generic POST, PUT, GET and DELETE
 * calls addressed by a path, a byte-array image post, and a file download returning a string.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace DataAccess.ApiAccess
{
    public interface IApiService
    {
        HttpClient GetHttpClient(string contentType = "application/json");
        /// <summary>
        /// T2 appears nowhere in the parameters, so callers must name both type arguments
        /// explicitly.
        /// </summary>
        Task<T1> PostImage<T1, T2>(
            byte[] requestObject,
            string path);
        Task<T1> Post<T1, T2>(
            T2 requestObject,
            string path);

        Task<T1> Put<T1, T2>(
            T2 requestObject,
            string path);

        Task<T> Get<T>(
            string path, 
            bool withCustomerId = true);

        Task<string> DownloadFile(string path);

        Task Delete<T>(T request, string path);
        /// <summary>
        /// A call like Get&lt;T&gt;("x") binds to the other overload with withCustomerId true; only
        /// two string arguments select this one.
        /// </summary>
        Task<T> Get<T>(string path, string basePath);
    }
}
