namespace Lornefen.Models
{
    /// <summary>
    /// The page to open after login, stored as JSON under "login-deeplink"; InitData is that
    /// page's init data as JSON.
    /// </summary>
    public class Deeplink
    {
        public string DestinationPageModel { get; set; }
        public DeepLinkType LaunchMode { get; set; }
        public string InitData { get; set; }
    }
}
