// Stands for the game's servers: the time server (NTP on UDP 123 of 127.0.0.1) the code's pool host
// names reach through /etc/hosts (stubs/hosts.sh), and the HTTP servers (HttpServer) on 127.0.0.1 at
// the port of its command line (default 8765). Runs until it is stopped.
using System;
using System.Net;
using Microsoft.Extensions.Hosting;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
        using (NtpResponder.start(IPAddress.Loopback))
        using (var http = HttpServer.start(port))
        {
            Console.WriteLine("[server] NTP on 127.0.0.1:" + NtpResponder.PORT + ", HTTP on 127.0.0.1:" + port);
            http.WaitForShutdown();
        }
        return 0;
    }
}
