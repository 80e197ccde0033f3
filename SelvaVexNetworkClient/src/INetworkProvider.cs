using System;
using System.IO;

namespace SelvaVex.NetworkClient
{
    /// <summary>
    /// Transport that opens one connection to the server.
    /// </summary>
    public interface INetworkProvider : IDisposable
    {
        /// <summary>
        /// Connects to the server.
        /// </summary>
        /// <param name="host">Host name or address.</param>
        /// <param name="port">Port.</param>
        /// <param name="timeout">Timeout for connecting, reading and writing, in milliseconds.</param>
        /// <returns>Stream of the connection.</returns>
        Stream Connect(string host, int port, int timeout);
    }
}
