using System;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using SelvaVex.NetworkClient.Dto;

namespace SelvaVex.NetworkClient
{
    /// <summary>
    /// Client of a request/response server: each request opens its own connection, sends one frame and
    /// reads one frame back. One request is in flight at a time; the answer reaches the callback, and any
    /// failure reaches the error handler with the state given to the request.
    /// </summary>
    /// <typeparam name="TProvider">Transport.</typeparam>
    public abstract class NetworkClient<TProvider> : ErrorReporter<NetworkErrorType> where TProvider : INetworkProvider, new()
    {
        #region Fields

        private readonly object sync = new object();

        private int generation;

        private bool isLocked;

        private INetworkProvider provider;

        #endregion

        #region Construction

        protected NetworkClient(string host, int port, string clientId, VersionInfo version)
        {
            Host = host;
            Port = port;
            ClientId = clientId;
            Version = version;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Host name or address of the server.
        /// </summary>
        public string Host { get; }

        /// <summary>
        /// Port of the server.
        /// </summary>
        public int Port { get; }

        /// <summary>
        /// Id of this client, sent with every request.
        /// </summary>
        public string ClientId { get; }

        /// <summary>
        /// Protocol version, sent with every request.
        /// </summary>
        public VersionInfo Version { get; }

        /// <summary>
        /// Timeout for connecting, sending and receiving, in milliseconds.
        /// </summary>
        public int IOTimeout { get; set; } = 10000;

        /// <summary>
        /// AES key (16 bytes) each frame is encrypted with, or null to send frames unencrypted.
        /// </summary>
        public byte[] EncryptionKey { get; set; }

        /// <summary>
        /// True while a request is in flight, until its callback or the error handler has run.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                lock (sync)
                {
                    return isLocked;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Drops the request in flight: the client is unlocked at once and no callback or error follows.
        /// </summary>
        public void Cancel()
        {
            INetworkProvider current;
            lock (sync)
            {
                generation++;
                isLocked = false;
                current = provider;
                provider = null;
            }

            current?.Dispose();
        }

        /// <summary>
        /// Sends a request in the background.
        /// </summary>
        /// <typeparam name="TResponse">Expected response type.</typeparam>
        /// <param name="request">Request.</param>
        /// <param name="callback">Called with the response and the state.</param>
        /// <param name="state">State passed to the callback or the error handler.</param>
        /// <exception cref="InvalidOperationException">A request is already in flight.</exception>
        protected void SendPacket<TResponse>(RequestBase request, Action<TResponse, object> callback, object state = null)
            where TResponse : ResponseBase
        {
            int id;
            lock (sync)
            {
                if (isLocked)
                {
                    throw new InvalidOperationException("Another request is in progress.");
                }

                isLocked = true;
                id = ++generation;
            }

            request.ProtocolVersion = Version;
            byte[] key = EncryptionKey;
            int timeout = IOTimeout;
            Task.Run(() => Exchange(id, request, callback, state, key, timeout));
        }

        private void Exchange<TResponse>(int id, RequestBase request, Action<TResponse, object> callback, object state, byte[] key, int timeout)
            where TResponse : ResponseBase
        {
            TProvider connection = new TProvider();
            lock (sync)
            {
                if (id != generation)
                {
                    connection.Dispose();
                    return;
                }

                provider = connection;
            }

            Action result;
            try
            {
                Stream stream = connection.Connect(Host, Port, timeout);
                PacketCodec.Write(stream, request, key);
                MessageBase message = PacketCodec.Read(stream, key);
                ErrorResponse error = message as ErrorResponse;
                TResponse response = message as TResponse;
                if (error != null)
                {
                    result = () => TriggerError(new ErrorInfo<NetworkErrorType>(error.ErrorType, error.Description), state);
                }
                else if (response != null && response.Status != ResponseStatus.Failed)
                {
                    result = () => callback(response, state);
                }
                else
                {
                    result = () => TriggerError(new ErrorInfo<NetworkErrorType>(NetworkErrorType.Unknown,
                        "Unexpected response " + message.GetType().Name + "."), state);
                }
            }
            catch (Exception e)
            {
                NetworkErrorType type = Classify(e);
                result = () => TriggerError(new ErrorInfo<NetworkErrorType>(type, "Request " + request.GetType().Name + " failed: " + type + ".", e), state);
            }
            finally
            {
                connection.Dispose();
            }

            lock (sync)
            {
                if (id != generation)
                {
                    return;
                }

                try
                {
                    result();
                }
                finally
                {
                    isLocked = false;
                    provider = null;
                }
            }
        }

        private static NetworkErrorType Classify(Exception exception)
        {
            NetworkErrorType type = NetworkErrorType.Unknown;
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                SocketException socket = e as SocketException;
                if (e is TimeoutException || (socket != null && socket.SocketErrorCode == SocketError.TimedOut))
                {
                    return NetworkErrorType.Timeout;
                }

                if (socket != null || e is IOException)
                {
                    type = NetworkErrorType.ServerError;
                }
            }

            return type;
        }

        #endregion
    }
}
