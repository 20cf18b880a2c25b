/*
 * A TcpClient subclass whose only addition is a Socket property returning the base client's
 * socket.
 */
using System.Net.Sockets;

namespace Meebey.SmartIrc4net
{
    internal class IrcTcpClient : TcpClient
    {
        public IrcTcpClient()
        {
        }

        public Socket Socket {
            get {
                return base.Client;
            }
        }
    }
}
