/*
 * Opens one TCP connection and returns its stream, with a single millisecond timeout bounding the
 * connect wait and every later send and receive; disposing the provider disposes the client.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SelvaVex.NetworkClient
{
    /// <summary>
    /// Transport over one TCP connection.
    /// </summary>
    public sealed class TcpNetworkProvider : INetworkProvider
    {
        #region Fields

        private readonly TcpClient client = new TcpClient();

        #endregion

        #region Methods

        /// <inheritdoc />
        public Stream Connect(string host, int port, int timeout)
        {
            Task connecting = client.ConnectAsync(host, port);
            // A failed connect makes Wait throw AggregateException instead; only one still pending
            // after timeout ms becomes a TimeoutException.
            if (!connecting.Wait(timeout))
            {
                throw new TimeoutException("Could not connect to " + host + ":" + port + " in " + timeout + " ms.");
            }

            client.SendTimeout = timeout;
            client.ReceiveTimeout = timeout;
            return client.GetStream();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            client.Dispose();
        }

        #endregion
    }
}
