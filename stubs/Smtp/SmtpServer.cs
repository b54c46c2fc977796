// Stand-in for the app's mail provider: an SMTP server on 127.0.0.1 that stores each message as an .eml file.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Smtp
{
    public class SmtpServer
    {
        public const string DefaultCertPath = "/usr/local/share/lornefen-smtp/smtp.pfx";

        TcpListener _listener;
        X509Certificate2 _certificate;
        string _folder;
        int _count;

        /// <summary>Listens on 127.0.0.1:port (0 picks a free port), stores messages in folder; returns the bound port.</summary>
        public int Start(string folder, int port = 0)
        {
            _folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(_folder);
            var certPath = Environment.GetEnvironmentVariable("LORNEFEN_SMTP_CERT");
            _certificate = X509CertificateLoader.LoadPkcs12FromFile(
                string.IsNullOrEmpty(certPath) ? DefaultCertPath : certPath, null);
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            _ = AcceptLoop(_listener);
            return ((IPEndPoint)_listener.LocalEndpoint).Port;
        }

        public void Stop() => _listener?.Stop();

        async Task AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; } // listener stopped
                _ = Task.Run(async () =>
                {
                    using (client)
                    {
                        try { await Session(client.GetStream()); }
                        catch (IOException) { }
                        catch (Exception ex) { Console.Error.WriteLine("SMTP session failed: " + ex.Message); }
                    }
                });
            }
        }

        async Task Session(Stream stream)
        {
            var latin1 = Encoding.Latin1;
            var reader = new StreamReader(stream, latin1);
            bool tls = false;
            string from = null;
            int recipients = 0;
            async Task Reply(string text) => await stream.WriteAsync(latin1.GetBytes(text + "\r\n"));

            await Reply("220 localhost Lornefen mail stand-in ready");
            string line;
            while ((line = await reader.ReadLineAsync()) != null)
            {
                var verb = (line.Length >= 4 ? line.Substring(0, 4) : line).ToUpperInvariant();
                var arg = line.Length > 5 ? line.Substring(5).Trim() : "";
                switch (verb)
                {
                    case "EHLO":
                        await Reply("250-localhost greets " + arg);
                        if (!tls) await Reply("250-STARTTLS");
                        await Reply("250 AUTH LOGIN PLAIN");
                        break;
                    case "HELO":
                        await Reply("250 localhost");
                        break;
                    case "STAR":
                        if (tls) { await Reply("503 Already using TLS"); break; }
                        await Reply("220 Ready to start TLS");
                        var ssl = new SslStream(stream);
                        await ssl.AuthenticateAsServerAsync(_certificate);
                        stream = ssl;
                        reader = new StreamReader(stream, latin1);
                        tls = true;
                        from = null;
                        recipients = 0;
                        break;
                    case "AUTH":
                        // Any credentials are accepted: this is a local stand-in.
                        var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        var mechanism = parts.Length > 0 ? parts[0].ToUpperInvariant() : "";
                        if (mechanism == "PLAIN")
                        {
                            if (parts.Length < 2) { await Reply("334 "); await reader.ReadLineAsync(); }
                        }
                        else if (mechanism == "LOGIN")
                        {
                            if (parts.Length < 2) { await Reply("334 VXNlcm5hbWU6"); await reader.ReadLineAsync(); }
                            await Reply("334 UGFzc3dvcmQ6");
                            await reader.ReadLineAsync();
                        }
                        else { await Reply("504 Unrecognized authentication type"); break; }
                        await Reply("235 Authentication successful");
                        break;
                    case "MAIL":
                        from = arg;
                        recipients = 0;
                        await Reply("250 OK");
                        break;
                    case "RCPT":
                        if (from == null) { await Reply("503 Need MAIL first"); break; }
                        // The recipient address is not kept, so the message is stored once as a
                        // single file however many recipients there are, where a mail provider
                        // delivers it to each recipient.
                        recipients++;
                        await Reply("250 OK");
                        break;
                    case "DATA":
                        if (recipients == 0) { await Reply("503 Need RCPT first"); break; }
                        await Reply("354 End data with <CR><LF>.<CR><LF>");
                        var message = new StringBuilder();
                        message.Append("X-Comment: stored by stubs/Smtp, the local stand-in for the app's mail provider\r\n");
                        while ((line = await reader.ReadLineAsync()) != null && line != ".")
                            message.Append(line.StartsWith('.') ? line.Substring(1) : line).Append("\r\n");
                        if (line == null) return;
                        var name = $"{DateTime.UtcNow:yyyyMMdd-HHmmss-fff}-{Interlocked.Increment(ref _count)}.eml";
                        await File.WriteAllTextAsync(Path.Combine(_folder, name), message.ToString(), latin1);
                        from = null;
                        recipients = 0;
                        await Reply("250 OK stored as " + name);
                        break;
                    case "RSET":
                        from = null;
                        recipients = 0;
                        await Reply("250 OK");
                        break;
                    case "NOOP":
                        await Reply("250 OK");
                        break;
                    case "QUIT":
                        await Reply("221 Bye");
                        return;
                    default:
                        await Reply("502 Command not implemented");
                        break;
                }
            }
        }
    }
}
