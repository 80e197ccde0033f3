/*
 * Sends player-state requests over a TCP network client and turns each typed response into a call
 * on a caller-supplied delegate. The constructor gives the base client the host, port, client id
 * and protocol version, then installs the protocol's model serializer. Each method builds a
 * request carrying ClientId, passes it to SendPacket with a lambda that pulls one field from the
 * response, and hands back the caller's state object unchanged.
 */
using SelvaVex.NetworkClient;
using SelvaVex.NetworkClient.Dto;
using TalvoVo.Protocol.Models;

namespace TalvoVo.Protocol
{
    public delegate void LoadClientDataCompleteHandler(string name, byte[] data, object state);

    public delegate void StoreClientDataCompleteHandler(string name, object state);

    public delegate void LoadPlayerStateCompleteHandler(PlayerStateData data, object state);

    public delegate void LoadPlayerShortStateCompleteHandler(PlayerStateShortData data, object state);

    public delegate void StorePlayerStateCompleteHandler(object state);

    public sealed class GameClient : NetworkClient<TcpNetworkProvider>
    {
        #region Construction

        public GameClient(string host, int port, string clientId) : base(host, port, clientId, ProtocolAssemblyInfo.Version)
        {
            // The constructor installs it through a static setter, so it is in place before this
            // instance can send any request.
            SelvaVex.NetworkClient.Serializer.SetSerializer(new Models.Serializer());
        }

        #endregion

        #region Methods

        public void LoadPlayerStateShortDataAsync(LoadPlayerShortStateCompleteHandler handler, object state = null)
        {
            LoadPlayerShortStateRequest request = new LoadPlayerShortStateRequest
            {
                ClientId = ClientId
            };

            // The lambda passes on only ShortData; LoadPlayerStateAsync fetches the full state
            // separately.
            SendPacket<LoadPlayerShortStateResponse>(request, (response, o) => handler(response.ShortData, o), state);
        }

        public void StorePlayerStateAsync(PlayerStateData data, StorePlayerStateCompleteHandler handler, object state = null)
        {
            StorePlayerStateRequest request = new StorePlayerStateRequest
            {
                ClientId = ClientId,
                PlayerState = data
            };

            // Only the base response type is expected, so the handler receives nothing but the
            // state object.
            SendPacket<ResponseBase>(request, (response, o) => handler(o), state);
        }

        public void LoadPlayerStateAsync(LoadPlayerStateCompleteHandler handler, object state = null)
        {
            LoadPlayerStateRequest request = new LoadPlayerStateRequest
            {
                ClientId = ClientId
            };

            SendPacket<LoadPlayerStateResponse>(request, (response, o) => handler(response.PlayerState, o), state);
        }

        #endregion
    }
}
