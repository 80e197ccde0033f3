using System;

namespace SelvaVex
{
    /// <summary>
    /// Global settings of the SelvaVex library.
    /// </summary>
    public static class Globals
    {
        #region Properties

        /// <summary>
        /// Log sink the library prints its messages to. Null prints nothing.
        /// </summary>
        public static Action<string> Print { get; set; }

        #endregion
    }
}
