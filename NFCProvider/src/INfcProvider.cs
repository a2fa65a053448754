/*
 * Defines the contract for an NFC back end: Init and Done, paired with events whose arguments
 * carry an NfcStatus; capability flags; and factories for listeners and readers. A caller creates
 * a listener for a target type, then passes a tag listener to the matching Create...Reader method
 * to get a typed reader. FreeListener releases listeners of any kind.
 */
namespace NFC.Provider {
    public delegate void NfcProviderHandler(object sender, NfcProviderEventArgs args); 
    public interface INfcProvider {
        event NfcProviderHandler OnInitCompleted;
        event NfcProviderHandler OnDoneCompleted;
        NfcTargetType[] TagTypesSupported { get; }
        bool TransactionSupported { get; }
        bool P2PSupported { get; }        
        bool NdefSupported { get; }
        bool TagPollTagSupported { get; }
        bool HostCeSupported { get; }
        bool SecureCeSupported { get; }

        void Init(string param);
        void Done();
        string ConfigurationDialog();
        ITagListener CreateTagListener(NfcTargetType targetType);
        INdefListener CreateNdefListener(NfcTargetType listenType);
        IP2PListener CreateP2PListener(NfcTargetType listenType);
		NFC.Ce.IHostCeListener CreateHostCeListener(NfcTargetType listenType);
        void FreeListener(INfcListener listener);
        IMifareReader CreateMifareReader(ITagListener listener);
        IJewelReader CreateJewelReader(ITagListener listener);
        IFelicaReader CreateFelicaReader(ITagListener listener);
        IMifareULReader CreateUltraligthReader(ITagListener listener);
        IIso14443Reader CreateIso14443Reader(ITagListener listener);
        IDesfireReader CreateDesfireReader(ITagListener listener);        
        IIso14443BReader CreateIso144443BReader(ITagListener listener);
        /// <summary>
        /// The NDEF reader is the only one built from an INdefListener rather than an ITagListener.
        /// </summary>
        INdefReader CreateNdefReader(INdefListener listener);        
   }
}
