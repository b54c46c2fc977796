// Stand-in for the product's pricing web API server: runs ApiServer on the loopback address given by --urls.
using System.Net;
using Api;

var urls = args.SkipWhile(a => a != "--urls").Skip(1).FirstOrDefault() ?? "http://127.0.0.1:5080";
var uri = new Uri(urls.Split(';')[0]);
if (!IPAddress.TryParse(uri.Host, out var ip) || !IPAddress.IsLoopback(ip))
{
    Console.Error.WriteLine("--urls must be a loopback address, e.g. http://127.0.0.1:5080");
    return 1;
}
await using var server = await ApiServer.StartAsync(uri.Port);
Console.WriteLine($"LORNEFEN_API_URL={server.ApiUrl}");
Console.WriteLine($"LORNEFEN_CONTENT_URL={server.ContentUrl}");
Console.WriteLine("Ctrl+C stops the server.");
await server.WaitForShutdownAsync();
return 0;
