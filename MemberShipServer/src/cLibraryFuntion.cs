/*
 * Two helpers: a check that a string has only numeric characters, and the hardware address of the
 * first network adapter that reports one.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Net.NetworkInformation;

public class cLibraryFuntion
{
    public bool IsThisNumericString(string pstrText)
    {
        int i = pstrText.Length;
        if (i == 0) return false;
        else
        {
            while (i > 0)
            {
                // Scans from the last character back, stopping at the first non-numeric one;
                // char.IsNumber also accepts non-ASCII numerals.
                if (char.IsNumber(pstrText, --i) == false)
                {
                    return false;
                }
            }
            return true;
        }
    }


    public string GetMacAddress()
    {
        string sAddress = "";
        NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
        
        foreach (NetworkInterface adapter in nics)
        {
            PhysicalAddress address = adapter.GetPhysicalAddress();
            // Adapters are taken in the order returned, and the first non-empty address wins; with
            // none, the result stays empty.
            if (address != null && !address.ToString().Equals(""))
            {
                sAddress = address.ToString();
                break;
            }
        }
        return sAddress;
    }

}
