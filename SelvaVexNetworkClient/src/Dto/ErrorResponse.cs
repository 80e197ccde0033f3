namespace SelvaVex.NetworkClient.Dto
{
    /// <summary>
    /// Response the server sends when it cannot serve a request.
    /// </summary>
    public sealed class ErrorResponse : ResponseBase
    {
        #region Properties

        /// <summary>
        /// Kind of the error.
        /// </summary>
        public NetworkErrorType ErrorType { get; set; }

        /// <summary>
        /// Text describing the error.
        /// </summary>
        public string Description { get; set; }

        #endregion
    }
}
