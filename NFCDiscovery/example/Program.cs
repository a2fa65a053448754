using System;
using System.Threading;
using NFC;
using NFC.Mifare;

/// <summary>
/// Starts a Mifare 1K tag reader and prints the UID and block 4 of the card put on the reader
/// (key A FFFFFFFFFFFF).
/// </summary>
class Program
{
    static void Main()
    {
        var done = new ManualResetEvent(false);
        NfcDiscoveryManager.CreateInstance();
        for (int i = 0; i < 100 && NfcDiscoveryManager.SupportedTypes == null; i++)
            Thread.Sleep(50);
        NfcDiscoveryManager.OnTagDetected += (sender, args) =>
        {
            var card = (MifareConnection)args.Connection;
            Console.WriteLine("UID     " + BitConverter.ToString(args.UID.Uid));
            card.Transceive(new byte[] { 0x60, 4, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF });
            Console.WriteLine("block 4 " + BitConverter.ToString(card.Transceive(new byte[] { 0x30, 4 })));
            done.Set();
        };
        NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd1k);
        if (!done.WaitOne(5000))
            Console.WriteLine("no card on the reader");
        NfcDiscoveryManager.ReleaseInstance();
    }
}
