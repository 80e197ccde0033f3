// A stand-in for the game's server (a game's server is not rebuilt here): it answers GameClient's
// requests over the same frames and key, keeping each client's PlayerStateData in memory.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using SelvaVex.NetworkClient;
using SelvaVex.NetworkClient.Dto;
using TalvoVo.Protocol;
using TalvoVo.Protocol.Models;

namespace TalvoVoServer
{
    /// <summary>
    /// Serves store, load and short-load requests on 127.0.0.1, one request per connection.
    /// </summary>
    public sealed class PlayerStateServer : IDisposable
    {
        #region Fields

        private readonly ConcurrentDictionary<string, PlayerStateData> states = new ConcurrentDictionary<string, PlayerStateData>();

        private readonly TcpListener listener;

        private readonly byte[] key;

        private readonly TextWriter log;

        #endregion

        #region Construction

        /// <param name="port">Port to listen on, 0 for any free port.</param>
        /// <param name="key">Frame encryption key, or null for none.</param>
        /// <param name="log">Where each request is logged, or null.</param>
        public PlayerStateServer(int port, byte[] key, TextWriter log = null)
        {
            SelvaVex.NetworkClient.Serializer.SetSerializer(new TalvoVo.Protocol.Models.Serializer());
            this.key = key;
            this.log = log;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Port the server listens on.
        /// </summary>
        public int Port { get; }

        #endregion

        #region Methods

        public void Dispose()
        {
            listener.Stop();
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }

                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    MessageBase request = PacketCodec.Read(stream, key);
                    ResponseBase response = Handle(request as RequestBase);
                    response.ProtocolVersion = ProtocolAssemblyInfo.Version;
                    log?.WriteLine(request.GetType().Name + " from " + (request as RequestBase)?.ClientId + " -> " + response.GetType().Name);
                    PacketCodec.Write(stream, response, key);
                }
                catch (Exception e)
                {
                    log?.WriteLine("Request failed: " + e.Message);
                }
            }
        }

        private ResponseBase Handle(RequestBase request)
        {
            PlayerStateData state;
            if (request is StorePlayerStateRequest store)
            {
                if (store.PlayerState == null)
                {
                    return Error(NetworkErrorType.StorePlayerState_InvalidPlayerStateData, "No player state in the request.");
                }

                states[store.ClientId ?? string.Empty] = store.PlayerState;
                return new ResponseBase { Status = ResponseStatus.Completed };
            }

            if (request is LoadPlayerStateRequest)
            {
                if (!states.TryGetValue(request.ClientId ?? string.Empty, out state))
                {
                    return Error(NetworkErrorType.LoadPlayerState_DataNotFound, "No player state stored for this client.");
                }

                return new LoadPlayerStateResponse { Status = ResponseStatus.Completed, PlayerState = state };
            }

            if (request is LoadPlayerShortStateRequest)
            {
                if (!states.TryGetValue(request.ClientId ?? string.Empty, out state))
                {
                    return Error(NetworkErrorType.LoadPlayerShortState_DataNotFound, "No player state stored for this client.");
                }

                return new LoadPlayerShortStateResponse
                {
                    Status = ResponseStatus.Completed,
                    ShortData = new PlayerStateShortData
                    {
                        LastUpdate = state.LastUpdate,
                        Skin = state.Skin,
                        Level = state.Level,
                        Attack = state.Attack,
                        Defense = state.Defense,
                        MaxHP = state.MaxHP,
                        Gold = state.Gold
                    }
                };
            }

            return Error(NetworkErrorType.Unknown, "Unsupported request.");
        }

        private static ErrorResponse Error(NetworkErrorType type, string description)
        {
            return new ErrorResponse { Status = ResponseStatus.Failed, ErrorType = type, Description = description };
        }

        #endregion
    }
}
