/*
 * A pay period with a numeric state, where the provider treats state 1 as closed; Clone makes a
 * shallow copy.
 */
using System;
namespace Fabric.Services.Data.PayPeriod.Dto
{
    public class PayPeriodModelDto : ICloneable
    {
        public int payPeriodId { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public int state { get; set; }
        public bool IsDailyApproval { get; set; }

        public object Clone() => MemberwiseClone();
    }
}
