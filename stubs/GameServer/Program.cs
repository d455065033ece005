// Stands for the game's servers: for now the time server (NTP on UDP 123 of 127.0.0.1) the code's
// pool host names reach through /etc/hosts (stubs/hosts.sh). Runs until it is stopped.
using System;
using System.Net;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        using (NtpResponder.start(IPAddress.Loopback))
        {
            Console.WriteLine("[server] NTP on 127.0.0.1:" + NtpResponder.PORT);
            Thread.Sleep(Timeout.Infinite);
        }
        return 0;
    }
}
