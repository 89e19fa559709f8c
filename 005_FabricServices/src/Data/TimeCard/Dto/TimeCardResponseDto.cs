/*
 * Cached time card reply: employee header plus one entry per week.
 */
using System.Collections.Generic;

namespace Fabric.Services.Data.TimeCard.Dto
{
    public class TimeCardResponseDto
    {
        public EmployeeDto info { get; set; }

        public IList<WeekDto> results { get; set; }
    }
}
