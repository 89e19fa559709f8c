/*
 * Read-only view of what a user may do: one boolean property per capability, plus HasAny and
 * HasAll queries over UserPermissions values. Callers can test a named capability directly, or
 * pass a set of permission values and ask whether at least one, or every one, is held.
 */
using System.Collections.Generic;
using Fabric.Model.DataObjects.Permissions;

namespace Fabric.Services.Interfaces
{
    public interface IUserPermissionService
    {
        bool CanApproveOwnTimeWithExceptions { get; }
        bool CanAddAndEditTimeCards { get; }
        bool CanDeleteTimeRecords { get; }
        bool CanViewTimeCard { get; }
        bool CanViewElapsedTime { get; }
        bool CanClockInToSchedule { get; }
        bool CanApproveForOthers { get; }
        bool CanApproveWithExceptionsAtSupervisorLevel { get; }
        bool CanCreateOwnTimeOffRequests { get; }
        bool CanApproveTimeOffForSelf { get; }
        bool CanRequestAndApproveTimeOffForOthers { get; }
        bool CanClockForOthers { get; }
        bool CanClockForOthersAtAnyTime { get; }
        bool CanReadWhosHere { get; }
        bool CanViewSiteHubWages { get; }
        bool CanViewNotificationSettings { get; }
        bool CanEditNotificationSettings { get; }
        bool CanManageApp { get; }
        bool CanViewSchedules { get; }
        bool CanClockInToSchedules { get; }
        bool CanReadEmployee { get; }
        bool CanEditEmployee { get; }
        bool CanReadLocation { get; }
        bool CanEditLocation { get; }
        bool CanReadCostCode { get; }
        bool CanEditCostCode { get; }
        bool CanEditEquipment { get; }
        bool CanEditGroup { get; }

        /// <summary>
        /// The params overload takes values inline, as in HasAny(a, b); the next overload takes a
        /// List already built.
        /// </summary>
        bool HasAny(params UserPermissions[] permissions);
        bool HasAny(List<UserPermissions> permissions);
        /// <summary>
        /// HasAll accepts any IEnumerable sequence, while the non-params HasAny overload takes only
        /// a List.
        /// </summary>
        bool HasAll(IEnumerable<UserPermissions> permissions);
        bool HasAll(params UserPermissions[] permissions);
    }
}
