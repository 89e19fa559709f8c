using System;

namespace Fabric.JobClock;

/// <summary>
/// The check byte of a keytab serial. Keytabs are 1-Wire buttons (family code plus 48-bit id), so
/// this is the Dallas/Maxim 1-Wire CRC-8 (x^8 + x^5 + x^4 + 1, reflected), taken over the id in
/// the order the button sends it: family code, then the id bytes lowest first.
/// </summary>
public class KeytabCRC
{
    /// <summary>
    /// Takes the 14 hex characters of a serial (family code, then the id bytes highest first) and
    /// returns the CRC as two uppercase hex characters.
    /// </summary>
    public string GenerateCRC(string serial)
    {
        var bytes = Convert.FromHexString(serial);

        byte crc = Update(0, bytes[0]);
        for (var i = bytes.Length - 1; i > 0; i--)
        {
            crc = Update(crc, bytes[i]);
        }

        return $"{crc:X2}";
    }

    private static byte Update(byte crc, byte value)
    {
        crc ^= value;
        for (var bit = 0; bit < 8; bit++)
        {
            crc = (crc & 0x01) != 0 ? (byte)((crc >> 1) ^ 0x8C) : (byte)(crc >> 1);
        }
        return crc;
    }
}
