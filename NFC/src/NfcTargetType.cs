/*
 * Flag set describing tag and emulation kinds. Bits 0 to 14 name card and P2P technologies, bits
 * 16 to 19 name host card emulation modes, and bit 27 marks NDEF content, combined with a card bit
 * to form the Ndef variants. Composite members are ORs of single bits, so test them with a bitwise
 * AND rather than equality.
 */
using System;

namespace NFC
{
    [Flags]
    public enum NfcTargetType
    {
        None                =    0,
        MifareStd1k         =    1,
        MifareStd4k         =    2,
        MifareUL            =    4,
        Desfire             =    8,
        Iso14443A           =   16,
        /// <summary>
        /// Equals 31: all five 14443A card bits.
        /// </summary>
        tag14443A_106       =   (MifareStd1k | MifareStd4k |
                                 MifareUL   | Desfire    |
                                 Iso14443A),
        Iso14443B           =   32,
        Iso14443B2          =   64,
        Jewel               =  128,
        Felica_212          =  256,
        Felica_424          =  512,
        /// <summary>
        /// 768 is Felica_212 | Felica_424, that is 256 + 512.
        /// </summary>
        Felica              =  768,
        Iso14443_3          = 1<<10,
        Iso14443_4B         = 1<<11,
        P2PInitiator        = 1<<12,
        P2PTarget           = 1<<13,
        P2P                 = (P2PInitiator | P2PTarget),
        Iso15693            = 1<<14,


        HostCe14443A        = 1<<16,
        HostCe14443B        = 1<<17,
        HostCeFelica        = 1<<18,
        HostCe14443B2       = 1<<19,
        /// <summary>
        /// Bits 16 to 19 together, which is 0xF0000.
        /// </summary>
        HostCeTargetTypeAll = (HostCe14443A | HostCe14443B | HostCeFelica | HostCe14443B2),

        /// <summary>
        /// NfcTagEventArgs sets NdefFormat from this bit.
        /// </summary>
        Ndef                = 1 << 27,
        NdefMifareStd1k     = (MifareStd1k | Ndef),
        NdefMifareStd4k     = (MifareStd4k | Ndef),
        NdefMifareUL        = (MifareUL    | Ndef),
        NdefDesfire         = (Desfire     | Ndef),
        NdefJewel           = (Jewel       | Ndef),
        NdefFelica          = (Felica      | Ndef),
        NdefIso14443A       = (Iso14443A   | Ndef),
        NdefIso14443B       = (Iso14443B   | Ndef),
        /// <summary>
        /// The listed card bits ORed together, which is 959.
        /// </summary>
        TagTargetTypeAll    =   MifareStd1k | MifareStd4k 
                                | MifareUL | Desfire 
                                | Iso14443A | Iso14443B 
                                | Jewel 
                                | Felica_212 | Felica_424,
        NdefTargetTypeAll   =   NdefMifareStd1k | NdefMifareStd4k
                                | NdefMifareUL | NdefDesfire
                                | NdefIso14443B
                                | NdefJewel | NdefFelica,
    }
}
