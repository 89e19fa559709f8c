/*
 * Holds helpers for the job clock. CreateSetDstRequest reads the daylight saving settings from the
 * app preferences and turns them into a request. The request can set forward and backward
 * transition times, turn daylight saving handling off, or be null when there is nothing valid to
 * send. RecordTypeForKeytabSerial maps a hexadecimal keytab serial to a record type using two
 * bytes of its 64-bit value.
 */
using System;
using Fabric.Base;
using Fabric.JobClock.Commanding;
using Fabric.Model.DataObjects;
using Fabric.Services;

namespace Fabric.ViewModels.JobClock
{
    public static class Utils
    {
        public static SetDaylightSavingsTimeRequest CreateSetDstRequest(IAppPrefsService appPrefsService)
        {
            var startTime = appPrefsService.DaylightSavingsStart;
            var endTime = appPrefsService.DaylightSavingsEnd;

            // A stored value of zero means the setting is unset, so no request is built.
            if (startTime == 0 || endTime == 0)
                return null;
            
            if (appPrefsService.DaylightSavingsFollowSetting)
            {
                var delta = appPrefsService.DaylightSavingsDelta;
                var forwardTime = FromJavaDate(startTime);
                var backwardTime = FromJavaDate(endTime);

                // A transition that is already past is logged and rejected, so the request is sent
                // only when both transitions are still ahead.
                if (forwardTime < DateTime.Now || backwardTime < DateTime.Now)
                {
                    LogHost.Default.Error($"SDTR:InvalidDST:F={forwardTime}:B={backwardTime}:N={DateTime.Now}");
                    return null;
                }

                return new SetDaylightSavingsTimeRequest
                {
                    ForwardTime = forwardTime,
                    ForwardDelta = delta,
                    BackwardTime = backwardTime,
                    BackwardDelta = delta
                };
            }

            // When daylight saving is not to be followed, the request turns the feature off rather
            // than returning null.
            return SetDaylightSavingsTimeRequest.Disable;
        }

        /// <summary>
        /// The value counts milliseconds since 1970-01-01. The result has unspecified kind, and the
        /// code compares it directly with local DateTime.Now.
        /// </summary>
        private static DateTime FromJavaDate(long milliseconds)
        {
            return new DateTime(1970, 1, 1).AddMilliseconds(milliseconds);
        }

        public static RecordType RecordTypeForKeytabSerial(string keytabSerialNumber)
        {
            // BitConverter uses machine byte order. On a little-endian machine, serial
            // "00FE030000000000" gives bytes[6] = 0xFE and bytes[5] = 3, which maps to
            // INSPECTION_JOB.
            var bytes = BitConverter.GetBytes(Convert.ToInt64(keytabSerialNumber, 16));

            // Serials without the marker byte are ordinary (employee) keytabs.
            if (bytes[6] != 0xfe)
                return RecordType.Keytab;

            switch (bytes[5])
            {
                case 0:
                    return RecordType.INSPECTION_COST;
                case 1:
                    return RecordType.INSPECTION_PAYROLL;
                case 2:
                    return RecordType.INSPECTION_LOCATION;
                case 3:
                    return RecordType.INSPECTION_JOB;
                case 4:
                    return RecordType.INSPECTION_CLIENT;
                case 5:
                    return RecordType.QR_INSPECTION_LOCATION;
                case 6:
                    return RecordType.QR_INSPECTION_CLIENT;
                case 7:
                    return RecordType.QR_INSPECTION_JOB;
                default:
                    // Any marked serial whose byte is above 7 falls back to PAYCODE.
                    return RecordType.PAYCODE;
            }
        }
    }
}
