/*
 * Makes random test data for the diagnostics: byte arrays, six-byte keytab IDs, dates within the
 * past year, and text lines of made-up touches.
 */
using System;
using System.Text;

namespace Fabric.JobClock.Diagnostics
{
    public static class TestUtils
    {
        private static DateTime GenerateRandomDate(Random r)
        {
            var start = DateTime.Now.Subtract (new TimeSpan (365, 0, 0, 0));
            var range = DateTime.Now - start;
            // Picks a whole-minute offset into a range of about 525,600 minutes (365 days).
            // Random.Next excludes its upper bound, so the result is at least one minute before
            // the end of that range.
            var delta = new TimeSpan (0, r.Next (0, (int)range.TotalMinutes), 0);
            return start + delta;
        }

        public static byte[] GenerateRandomByteArray(int length, Random r)
        {
            var b = new byte[length];
            for (var i = 0; i < length; i++)
            {
                b[i] = GenerateRandomByte (r);
            }
            return b;
        }

        private static byte GenerateRandomByte(Random r)
        {
            // Random.Next excludes its upper bound, so values run from 0 to 254.
            return (byte)r.Next (0, 255);
        }

        public static byte[] GenerateRandomKeytabId(Random r)
        {
            // Four random bytes followed by two zero bytes, six bytes in all.
            return new[] { GenerateRandomByte (r), GenerateRandomByte (r), GenerateRandomByte (r), GenerateRandomByte (r), (byte)0, (byte)0 };
        }

        public static string GenerateTouches(int count)
        {
            var random = new Random ();
            var sb     = new StringBuilder ();
            for (var i = 0; i < count; ++i)
            {
                var id = GenerateRandomKeytabId (random);
                // Each line holds the date as MM/dd/yy H:mm, a tab, the serial number made from
                // family code 1 and the ID, and then a newline.
                sb.Append (GenerateRandomDate (random).ToString ("MM/dd/yy H:mm")).Append ("\t").Append (KeytabUtils.ConvertButtonIdToSerialNumber (1, id)).Append (Environment.NewLine);
            }
            return sb.ToString ();
        }
    }
}
