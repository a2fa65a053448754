namespace NFC.Provider.Ixtanex {
	/// <summary>
	/// Lifecycle of a peer-to-peer link: idle, then connectPending or listenPending, then
	/// connected, then disconnectPending.
	/// </summary>
	public enum P2PState {
		/// <summary>
		/// The sniffer isn't doing anything, ready to accept an operation
		/// </summary>
		idle,
		/// <summary>
		/// The sniffer is trying to create a connection using the size of the MIU
		/// </summary>
		connectPending,
		/// <summary>
		/// The sniffer is trying to listen for a connection
		/// </summary>
		listenPending,
		/// <summary>
		/// The sniffer is connected
		/// </summary>
		connected,
		/// <summary>
		/// The sniffer is trying to close the connection
		/// </summary>
		disconnectPending,
	}
}
