// Stands for the NTP pool servers: answers each NTP client packet with the current time (RFC 5905).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class NtpResponder : IDisposable
{
    public const int PORT = 123;
    private static readonly DateTime NTP_EPOCH = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private readonly UdpClient m_socket;

    private NtpResponder(IPAddress address, int port)
    {
        m_socket = new UdpClient(new IPEndPoint(address, port));
        new Thread(serve) { IsBackground = true, Name = "NtpResponder" }.Start();
    }

    /// <summary> Starts answering on the address and port (123 needs root). </summary>
    public static NtpResponder start(IPAddress address, int port = PORT) { return new NtpResponder(address, port); }

    private void serve()
    {
        while (true)
        {
            IPEndPoint client = null;
            byte[] request;
            try { request = m_socket.Receive(ref client); }
            catch (SocketException) { continue; }
            catch (ObjectDisposedException) { return; }
            // Mode 3 is a client request; anything else is not answered.
            if (request.Length < 48 || (request[0] & 7) != 3) { continue; }
            byte[] reply = new byte[48];
            reply[0] = (byte)((request[0] & 0x38) | 4); // leap 0, the client's version, mode 4 (server)
            reply[1] = 1;                               // stratum 1: a reference clock
            reply[2] = request[2];
            reply[3] = 0xEC;                            // precision about a microsecond
            System.Text.Encoding.ASCII.GetBytes("LOCL").CopyTo(reply, 12);
            Array.Copy(request, 40, reply, 24, 8);      // originate = the client's transmit time
            byte[] now = timestamp(DateTime.UtcNow);
            now.CopyTo(reply, 16);                      // reference
            now.CopyTo(reply, 32);                      // receive
            timestamp(DateTime.UtcNow).CopyTo(reply, 40); // transmit
            try { m_socket.Send(reply, reply.Length, client); } catch (SocketException) { }
        }
    }

    /// <summary> 32 bits of seconds since 1900 and 32 bits of fraction, big-endian. </summary>
    private static byte[] timestamp(DateTime utc)
    {
        double seconds = (utc - NTP_EPOCH).TotalSeconds;
        ulong value = ((ulong)Math.Floor(seconds) << 32) | (ulong)((seconds - Math.Floor(seconds)) * 4294967296.0);
        byte[] bytes = BitConverter.GetBytes(value);
        if (BitConverter.IsLittleEndian) { Array.Reverse(bytes); }
        return bytes;
    }

    public void Dispose() { m_socket.Close(); }
}
