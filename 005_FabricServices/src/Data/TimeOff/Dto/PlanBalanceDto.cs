/*
 * Holds one employee's balance for one time-off plan as the remote API returns it. The remote data
 * provider converts it into the PlanBalance model.
 */
namespace Fabric.Services.Data.TimeOff.Dto {

    public class PlanBalanceDto : ICloneable {
        public Guid employeeGuid { get; set; }
        public int planEmployeeId { get; set; }
        public string planName { get; set; }
        public string planTypeName { get; set; }
        public int accrualMethod { get; set; }
        public double totalBalance { get; set; }
        public double currentlyRequestedHours { get; set; }
        public double availableBalance { get; set; }
        public bool planAllowsPartialDayRequests { get; set; }
        public bool planAllowsNegativeBalance { get; set; }
        /// <summary>
        /// Nullable because the API may omit it. The provider turns a missing value into true.
        /// </summary>
        public bool? IsEligibleForNewRequests { get; set; }

        /// <summary>
        /// Copies the object member by member. Every member is a value type, a nullable value type
        /// or an immutable string, so the copy can be changed without touching the original.
        /// </summary>
        public object Clone() {
            return this.MemberwiseClone();
        }
    }
}
