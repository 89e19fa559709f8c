/*
 * Policy status for one company and employee over a start-to-end span. It gives the affected row
 * keys, the last calculation date and whether the work is complete. Clone copies shallowly, so a
 * clone shares rowKeys.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.Policy.Dto
{
    public class PolicyStatusResponseDto : ICloneable
    {
        public IEnumerable<Guid> rowKeys { get; set; }
        public string companyGuid { get; set; }
        public string employeeGuid { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public DateTime lastCalcDate { get; set; }
        public bool isComplete { get; set; }

        public object Clone() => MemberwiseClone();
    }
}
