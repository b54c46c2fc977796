// Runs the mail provider stand-in standalone: dotnet run --project stubs/Smtp -- [folder] [port]
using System;
using System.Threading;

namespace Smtp
{
    static class Program
    {
        static void Main(string[] args)
        {
            var folder = args.Length > 0 ? args[0] : "mail";
            var port = args.Length > 1 ? int.Parse(args[1]) : 2525;
            var server = new SmtpServer();
            port = server.Start(folder, port);
            Console.WriteLine($"SMTP stand-in listening on 127.0.0.1:{port}, storing messages in {System.IO.Path.GetFullPath(folder)}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
