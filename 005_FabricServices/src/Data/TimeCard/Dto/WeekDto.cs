/*
 * One week in the cached reply: its card header and its records.
 */
using System.Collections.Generic;

namespace Fabric.Services.Data.TimeCard.Dto
{
    public class WeekDto
    {
        public TimeCardDto info { get; set; }

        public IList<TimeRecordSimpleDto> records { get; set; }
    }
}
