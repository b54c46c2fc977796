using Api;
using DataAccess.ApiAccess;
using DataAccess.BusinessLogic;
using Xamarin.Essentials;

namespace Lornefen.Tests
{
    /// <summary>
    /// The one API stand-in of the test run, started in-process on a free loopback port on first
    /// use. ApiService reads LORNEFEN_API_URL once into a static, so a test touches this class
    /// (SignIn, SignOut, RegisterCustomer, Server) before it calls ApiService.
    /// </summary>
    static class TestApi
    {
        public const string Password = "test-pass-1";
        static int customers;

        public static ApiServer Server { get; }

        static TestApi()
        {
            Server = Task.Run(() => ApiServer.StartAsync()).GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("LORNEFEN_API_URL", Server.ApiUrl);
            Environment.SetEnvironmentVariable("LORNEFEN_CONTENT_URL", Server.ContentUrl);
            // The client's User-Agent, which App's constructor sets before any call.
            (ApiService.ProductName, ApiService.ProductVersion, ApiService.Comment) = ("Lornefen", "1.0.1", "(tests)");
        }

        /// <summary>Stores the customer id as a log-in does; ApiService appends it to each call.</summary>
        public static void SignIn(long custId) => Preferences.Set("custId", custId);

        public static void SignOut() => Preferences.Remove("custId");

        /// <summary>Registers a fresh customer (unique email, password <see cref="Password"/>) through UserProcessor.</summary>
        public static async Task<(long Id, string Email)> RegisterCustomer()
        {
            var email = $"customer{Interlocked.Increment(ref customers)}@tests.example";
            var reply = await new UserProcessor(new ApiService()).SignupUser("Test", "Customer", Password, email, "");
            return (reply.Data.Single().Id, email);
        }
    }
}
