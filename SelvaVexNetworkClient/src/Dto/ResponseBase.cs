namespace SelvaVex.NetworkClient.Dto
{
    /// <summary>
    /// Base of every response the server sends.
    /// </summary>
    public class ResponseBase : MessageBase
    {
        #region Properties

        /// <summary>
        /// State of the request.
        /// </summary>
        public ResponseStatus Status { get; set; }

        #endregion
    }
}
