/*
 * Byte-array helpers that render bytes as spaced lowercase hex or as characters, and read a
 * three-byte integer; ToAsciiString works from ToHexString's output.
 */
using System;
using System.Text;

namespace Fabric.JobClock;

public static class ByteArrayExtensions
{
    public static string ToHexString(this byte[] ba)
    {
        var hex = new StringBuilder(ba.Length * 2);

        foreach (var b in ba)
        {
            // Two lowercase digits and a space per byte, so {0x0a, 0xff} gives "0a ff" once
            // trimmed.
            hex.AppendFormat("{0:x2} ", b);
        }

        return hex.ToString().Trim();
    }

    public static string ToAsciiString(this byte[] b)
    {
        var hex = b.ToHexString();

        // An empty array gives an empty hex string and so null.
        if (String.IsNullOrWhiteSpace(hex))
            return null;

        var array = hex.Split();

        var sb = new StringBuilder();

        foreach (var item in array)
        {
            var value = Convert.ToInt32(item, 16);
            var charValue = Char.ConvertFromUtf32(value);
            var theChar = (char)value;
            sb.Append(theChar);
        }

        return sb.ToString();
    }

    public static int ThreeBytesToInt32(this byte[] bytes)
    {
        // The high byte stays zero; on little-endian hardware {0x01,0x02,0x03} reads as 197121.
        byte[] tempArray = new byte[4];
        Array.Copy(bytes, tempArray, 3);
        return BitConverter.ToInt32(tempArray,0);
    }
}
