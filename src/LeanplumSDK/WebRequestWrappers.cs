/*
 * Wraps the .NET SocketAsyncEventArgs and TcpClient types behind the SDK's ISocketAsyncEventArgs
 * and ITcpClient interfaces, passing each member through to the wrapped object.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;

namespace LeanplumSDK
{
    public class SocketAsyncEventArgsWrapper : ISocketAsyncEventArgs
    {
        private SocketAsyncEventArgs args;

        public event EventHandler<EventArgs> Completed;

        public SocketAsyncEventArgsWrapper()
        {
            args = new SocketAsyncEventArgs();
            args.Completed += onAccept;
        }

        /// <summary>
        /// Wraps existing args, such as those received in a callback. This constructor does not
        /// subscribe onAccept, so this wrapper's Completed event is not raised for them.
        /// </summary>
        public SocketAsyncEventArgsWrapper(EventArgs e)
        {
            args = (SocketAsyncEventArgs) e;
        }

        public SocketAsyncEventArgs WrappedArgs
        {
            get { return args; }
        }

        public object UserToken
        {
            get { return args.UserToken; }
            set { args.UserToken = value; }
        }
        
        public bool IsSuccess()
        { 
        	return args.SocketError == SocketError.Success;
        }

        public ISocket AcceptSocket
        {
            // Builds a new SocketWrapper on every read, so two reads give different wrapper
            // objects around the same socket.
            get { return new SocketWrapper(args.AcceptSocket); }
            set
            {
                // Null clears the accepted socket; any other value must be a SocketWrapper,
                // because the cast throws otherwise.
                if (value == null)
                    args.AcceptSocket = null;   
                else
                    args.AcceptSocket = ((SocketWrapper) value).WrappedSocket;
            }
        }

        private void onAccept(object sender, EventArgs e)
        {
            Completed(sender, e);
        }
    }

    public class TcpClientWrapper : ITcpClient
    {
        private TcpClient tcpClient;

        public TcpClientWrapper()
        {
            tcpClient = new TcpClient();
        }

        public TcpClientWrapper(string host, int port)
        {
            // TcpClient's constructor connects to the given host and port right away, so this
            // wrapper is connected once it has been built.
            tcpClient = new TcpClient(host, port);
        }

        public TcpClient GetClient
        {
            get { return tcpClient; }
        }

        public EndPoint GetLocalEndpoint()
        {
            return tcpClient.Client.LocalEndPoint;
        }

        public EndPoint GetRemoteEndpoint()
        {
            return tcpClient.Client.RemoteEndPoint;
        }

        public Stream GetStream()
        {
            return tcpClient.GetStream();
        }

        public void Close()
        {
            tcpClient.Close();
        }
    }
}
