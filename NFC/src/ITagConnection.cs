using System;

namespace NFC
{
    #region ITagConnection
    /// <summary>
    /// An interface that provides the tag connection class
    /// </summary>
    public interface ITagConnection
    {
        /// <summary>
        /// TagType
        /// </summary>
        NfcTargetType TagType { get; }
    }
    #endregion

    /// <summary>
    /// Delegate type for event notification,
    /// implementing any type of connection
    /// </summary>
    public delegate void NfcTagIndicationHandler(object sender, NfcTagEventArgs args);
}
