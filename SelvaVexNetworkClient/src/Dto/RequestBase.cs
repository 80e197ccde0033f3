namespace SelvaVex.NetworkClient.Dto
{
    /// <summary>
    /// Base of every request a client sends.
    /// </summary>
    public class RequestBase : MessageBase
    {
        #region Properties

        /// <summary>
        /// Id of the client that sends the request.
        /// </summary>
        public string ClientId { get; set; }

        #endregion
    }
}
