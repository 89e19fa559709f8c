/*
 * Returns DateTime.Now, the device's local time, through IDateTimeService; each read of Now takes
 * a fresh reading.
 */
using System;
using Microsoft.Maui.Devices.Sensors;

namespace Fabric.Services
{
    public class DateTimeService : IDateTimeService
    {
        public DateTimeService()
        {
        }

        public DateTime Now
        {
            get
            {
                return System.DateTime.Now;
            }
        }
    }
}
