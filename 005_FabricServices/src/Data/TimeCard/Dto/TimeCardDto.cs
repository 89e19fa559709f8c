/*
 * Header of one week's card with its employee, week start, last update and simple records; Clone
 * is shallow, so a copy shares the employee and the record list.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.TimeCard.Dto
{
    public class TimeCardDto : ICloneable
    {
        public EmployeeDto employee { get; set; }

        public string id { get; set; }

        public DateTime startOfWeek { get; set; }

        public DateTime lastUpdated { get; set; }

        public IList<TimeRecordSimpleDto> timeRecords { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
