/*
 * A pay period listing entry with a string state, where the provider treats exactly "Closed" as
 * closed; Clone makes a shallow copy.
 */
using System;
namespace Fabric.Services.Data.PayPeriod.Dto
{
    public class PayPeriodResponseDto : ICloneable
    {
        public int id { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public string state { get; set; }
        public bool IsDailyApproval { get; set; }

        public object Clone() => MemberwiseClone();
    }
}
