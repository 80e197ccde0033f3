namespace SelvaVex.NetworkClient
{
    /// <summary>
    /// Kinds of errors a network client reports. The value is the position, which is also the wire value.
    /// </summary>
    public enum NetworkErrorType
    {
        ServerError = 0,
        Timeout = 1,
        Auth_InvalidEmail = 2,
        Auth_AuthorizationNeeded = 3,
        StoreData_InvalidName = 4,
        LoadData_InvalidName = 5,
        LoadData_DataNotFound = 6,
        StorePlayerState_InvalidPlayerStateData = 7,
        LoadPlayerState_DataNotFound = 8,
        ClientCheat_PlayerDataSceletonInvalidated = 9,
        LoadPlayerShortState_DataNotFound = 10,
        Unknown = 11,
        ProtocolVersionMismatch = 12
    }
}
