/*
 * Formats bytes as a hex dump: each output line holds up to 16 bytes as two-digit uppercase hex,
 * then a bar, then the same bytes as printable characters. Dump walks the requested range once and
 * buffers each group of 16 bytes for BytesToString, which maps control and non-ASCII bytes to '.'.
 * Lines are separated by CRLF, with no line break after the last one, and an empty range gives an
 * empty string.
 */
using System;

namespace NFC
{
    public static class HexDump
    {
        public static string Dump(byte[] data)
        {
            // A null array throws here when Length is read.
            return Dump(data, 0, data.Length);
        }

        public static string Dump(byte[] data, int offset, int length)
        {
            System.Text.StringBuilder   b = new System.Text.StringBuilder();
            // This buffer is reused for every line. When the partial tail is printed, only the
            // slots written since the last full line are current, and the rest are overwritten
            // with spaces.
            byte[]                      text = new byte[16];

            // Counts bytes relative to offset, so lines break every 16 bytes from the start of the
            // range, not from index 0.
            int                         dataIndex = 0;
            int                         remainder = 0;

            for (int index = offset; index < offset + length; index++)
            {
                byte                    bData = data[index];
                b.Append(string.Format("{0:X2}", bData));
                text[dataIndex % 16] = (bData);
                // Every 16th byte ends the line with " | ", the text and CRLF; every other byte
                // gets a single trailing space.
                if ((++dataIndex % 16) == 0)
                {
                    b.Append(" | ");
                    b.Append(BytesToString(text));
                    b.Append("\r\n");
                }
                else
                    b.Append(" ");
            }
            remainder = dataIndex % 16;
            if (remainder > 0)
            {
                // Pads each missing byte with three spaces so the bar lines up with the full lines
                // above. Example: bytes 41 42 43 give "41 42 43 ", then 13 pads, then "| ", the 3
                // characters and 13 spaces.
                for (int index = remainder; index < 16; index++)
                {
                    b.Append("   ");
                    text[index] = (byte)' ';
                }
                // There is no leading space here because the last byte already appended one.
                b.Append("| ");
                b.Append(BytesToString(text));
            }
            else if (remainder == 0 && b.Length > 0)
                b.Remove(b.Length - 2, 2);
            return b.ToString();
        }

        public static string BytesToString(byte[] data)
        {
            return BytesToString(data, data.Length);
        }

        public static string BytesToString(byte[] data, int maxLength)
        {
            // maxLength is capped at the array length, so a larger value just prints the whole
            // array.
            if (maxLength > data.Length) maxLength = data.Length;
            char[] text = new char[maxLength];
            for (int dataIndex = 0; dataIndex < maxLength; dataIndex++)
            {
                text[dataIndex] = Convert.ToChar(data[dataIndex]);
                // Bytes below 32 and above 126 become '.', and 33 is shown as ':'; every other
                // byte prints as its ASCII character.
                if (text[dataIndex] < 32) text[dataIndex] = '.';
                else if (text[dataIndex] == 33) text[dataIndex] = ':';
                else if (text[dataIndex] > 126) text[dataIndex] = '.';
            }
            return new string(text);
        }
    }
}
