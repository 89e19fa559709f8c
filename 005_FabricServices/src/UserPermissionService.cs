/*
 * Answers permission questions for the current employee by testing bit masks against one long
 * value stored in app preferences under the employeePermissions key. The named properties and the
 * enum-based HasAll and HasAny all come down to HasPermissionBit. Each read property is also
 * granted by the matching edit property.
 */
using System.Collections.Generic;
using System.Linq;
using Fabric.Model.DataObjects.Permissions;
using Fabric.Services.Interfaces;

namespace Fabric.Services
{
    public class UserPermissionService : IUserPermissionService
    {
        private const string EMPLOYEE_PERMISSIONS_KEY = "employeePermissions";
        private readonly IAppPrefsAccess _appPrefsAccess;

        public UserPermissionService(IAppPrefsAccess appPrefsAccess)
        {
            _appPrefsAccess = appPrefsAccess;
        }

        public bool CanClockForOthers => HasPermissionBit(64L);
        public bool CanClockForOthersAtAnyTime => HasPermissionBit(256L);
        public bool CanReadWhosHere => HasPermissionBit(2048L);
        public bool CanViewSiteHubWages => HasPermissionBit(16777216L);
        public bool CanViewTimeCard => HasPermissionBit(33554432L);
        public bool CanViewElapsedTime => HasPermissionBit(67108864L);
        public bool CanApproveOwnTimeWithExceptions => HasPermissionBit(268435456L);
        public bool CanClockInToSchedule => HasPermissionBit(536870912L);
        public bool CanAddAndEditTimeCards => HasPermissionBit(68719476736L);
        public bool CanDeleteTimeRecords => HasPermissionBit(137438953472L);
        public bool CanApproveForOthers => HasPermissionBit(274877906944L);
        public bool CanApproveWithExceptionsAtSupervisorLevel => HasPermissionBit(549755813888L);
        public bool CanCreateOwnTimeOffRequests => HasPermissionBit(1099511627776L);
        public bool CanRequestAndApproveTimeOffForOthers => HasPermissionBit(2199023255552L);
        public bool CanApproveTimeOffForSelf => HasPermissionBit(4398046511104L);
        public bool CanViewNotificationSettings => HasPermissionBit(8796093022208L);
        public bool CanEditNotificationSettings => HasPermissionBit(17592186044416L);
        public bool CanManageApp => HasPermissionBit(16384L);
        public bool CanViewSchedules => HasPermissionBit(35184372088832L);
        public bool CanClockInToSchedules => HasPermissionBit(70368744177664L);

        public bool HasAll(params UserPermissions[] permissions)
        {
            return HasAll(permissions.ToList());
        }

        /// <summary>
        /// Each enum value is cast to long and used as a mask. An empty sequence gives true, since
        /// All holds when nothing fails.
        /// </summary>
        public bool HasAll(IEnumerable<UserPermissions> permissions)
        {
            return permissions.All(x => HasPermissionBit((long)x));
        }

        public bool HasAny(params UserPermissions[] permissions)
        {
            return HasAny(permissions.ToList());
        }

        /// <summary>
        /// An empty list gives false, since Any needs at least one match.
        /// </summary>
        public bool HasAny(List<UserPermissions> permissions)
        {
            return permissions.Any(x => HasPermissionBit((long)x));
        }

        /// <summary>
        /// Read access comes from its own bit or from the edit permission. For example, a stored
        /// value holding only the 4 bit still makes CanReadEmployee true.
        /// </summary>
        public bool CanReadEmployee => HasPermissionBit(65536L) || CanEditEmployee;
        public bool CanEditEmployee => HasPermissionBit(4L);
        public bool CanReadLocation => HasPermissionBit(131072L) || CanEditLocation;
        public bool CanEditLocation => HasPermissionBit(8L);
        public bool CanReadCostCode => HasPermissionBit(16L) || CanEditCostCode;
        public bool CanEditCostCode => HasPermissionBit(262144L);
        public bool CanEditEquipment => HasPermissionBit(2L);
        public bool CanEditGroup => HasPermissionBit(4096L);

        /// <summary>
        /// True when any bit of mask is set in the stored value. A missing value defaults to 0, so
        /// every check then returns false.
        /// </summary>
        private bool HasPermissionBit(long mask)
        {
            return (_appPrefsAccess.GetLong(EMPLOYEE_PERMISSIONS_KEY, 0L) & mask) != 0L;
        }
    }
}
