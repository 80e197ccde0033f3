using SelvaVex.NetworkClient.Dto;

namespace TalvoVo.Protocol
{
    public static class ProtocolAssemblyInfo
    {
        #region Properties

        public static readonly VersionInfo Version = new VersionInfo(2, 2, 0);

        #endregion
    }
}
