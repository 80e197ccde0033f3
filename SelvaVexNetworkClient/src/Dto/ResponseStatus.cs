namespace SelvaVex.NetworkClient.Dto
{
    /// <summary>
    /// State of a response. The value is the position, which is also the wire value.
    /// </summary>
    public enum ResponseStatus
    {
        Pending = 0,
        Failed = 1,
        Completed = 2,
        PendingCancelled = 3
    }
}
