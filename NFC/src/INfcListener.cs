using System;

namespace NFC
{
    /// <summary>
    /// Delegate type giving access to the communication interface
    /// to perform request, etc.
    /// </summary>
    public delegate void NfcListenerHandler(Object sender, NfcListenerEventArgs args);
    
    #region INfcListener interface
    /// <summary>
    /// Interface for discovering nfc tags.
    /// </summary>
    public interface INfcListener : IDisposable
    {
        /// <summary>
        /// Starting the nfc listener
        /// </summary>
        void Start();

        /// <summary>
        /// Stopping the nfc listener
        /// </summary>
        void Stop();

        /// <summary>
        /// Event called, when a nfc tag is discovered.
        /// </summary>
        event NfcListenerHandler OnTargetDetected;


        /// <summary>
        /// Event called, when a previously available tag
        /// is not available any longer.
        /// </summary>
        event NfcListenerHandler OnTargetRemoved;
    }
    #endregion
}
