using System;

namespace Fabric.Model.DataObjects.Permissions
{
    /// <summary>
    /// Contains the full list of available user permissions in the mobile app
    /// </summary>
    [Flags]
    public enum UserPermissions : long
    {

        /// <summary>
        ///  Placeholder value for undefined permissions
        /// </summary>
        [MobilePermission(-1, 0, null)]
        None = 0,

        /// <summary>
        /// The first attribute argument is the bit index and the second is the matching value, 1
        /// &lt;&lt; index; the third is the mobile key, null where the flag has none.
        /// </summary>
        [MobilePermission(0, 1, null)]
        Deprecated1 = (1L << 0),

        /// <summary>
        /// Allow creating new mobile equipment parts on the fly
        /// in the edit time record page
        /// </summary>
        [MobilePermission(1, 2, "AddMobileEquipment")]
        AddMobileEquipment = (1L << 1),

        /// <summary>
        /// Client has access to see their employees in the time clock
        /// </summary>
        [MobilePermission(2, 4, "Employees")]
        Employees = (1L << 2),

        /// <summary>
        /// Client has access to see their jobsites in the time clock
        /// </summary>
        [MobilePermission(3, 8, "Sites")]
        Locations = (1L << 3),

        /// <summary>
        /// Client has access to see their activities in the time clock
        /// </summary>
        [MobilePermission(4, 16, "Activities")]
        CostCodes = (1L << 4),

        /// <summary>
        /// Retired and unnamed bits stay declared so their positions are never reused for a new
        /// permission, which would grant it to users still holding the old bit.
        /// </summary>
        [MobilePermission(5, 32, null)]
        Deprecated32 = (1L << 5),

        /// <summary>
        /// Client has access to see employees and set them to clock in
        /// in the @tc:general-terms.timeClockPage.
        /// </summary>
        [MobilePermission(6, 64, "ClockInFor")]
        CanClockForOthers = (1L << 6),

        [MobilePermission(7, 128, null)]
        Deprecated = (1L << 7),


        /// <summary>
        /// This shares the "ClockInFor" key with CanClockForOthers, so anything resolving a flag by
        /// key alone will find two matches.
        /// </summary>
        [MobilePermission(8, 256, "ClockInFor")]
        CanClockForOthersAtAnyTime = (1L << 8),
        /// <summary>
        /// Client has access to view history
        /// </summary>
        [MobilePermission(9, 512, "ViewHistory")]
        ViewTimeRecordHistory = (1L << 9),
        /// <summary>
        /// User has the ability to edit time records that are not yet sent for approval
        /// </summary>
        [MobilePermission(10, 1024, "EditHistory")]
        EditUnsentTimeRecordHistory = (1L << 10),

        /// <summary>
        /// Client has access to see who is clocked in (elsewhere)
        /// </summary>
        [MobilePermission(11, 2048, "ViewWhosHere")]
        WhoIsClockedIn = (1L << 11),
        /// <summary>
        /// Client has access to view crews
        /// </summary>
        [MobilePermission(12, 4096, "Groups")]
        CrewsAndGroups = (1L << 12),

        /// <summary>
        /// Gives the user access to view the Field Notes
        /// </summary>
        [MobilePermission(13, 8192, "FieldNotes")]
        FieldNotes = (1L << 13),

        /// <summary>
        /// Gives the user access to management features of the mobile app
        /// These features include the Run/Saved Report tile
        /// and some features within the Cost Report.
        /// </summary>
        [MobilePermission(14, 16384, "Manage")]
        CanManageApp = (1L << 14),

        [MobilePermission(15, 32768, null)]
        Deprecated32768 = (1L << 15),

        /// <summary>
        /// The literal uses a digit separator; the value is still 65536, 1 &lt;&lt; 16.
        /// </summary>
        [MobilePermission(16, 65_536, null)]
        Missing65536 = (1L << 16),

        [MobilePermission(17, 131072, null)]
        Missing131072 = (1L << 17),

        [MobilePermission(18, 262144, null)]
        Missing262144 = (1L << 18),

        /// <summary>
        /// Bits 19 through 29 carry no summary comment, so the member and key names are the only
        /// description of each permission.
        /// </summary>
        [MobilePermission(19, 524288, "FaceFront")]
        FaceFront = (1L << 19),

        [MobilePermission(20, 1048576, null)]
        Missing1048576 = (1L << 20),


        [MobilePermission(21, 2097152, "GeoTrakkerSelf")]
        GeoTrakkerSelf = (1L << 21),
        [MobilePermission(22, 4194304, "GeoTrakkerOthers")]
        GeoTrakkerOthers = (1L << 22),

        [MobilePermission(23, 8388608, "ViewSiteHub")]
        ViewSiteHub = (1L << 23),
        [MobilePermission(24, 16777216, "ShowWages")]
        CanViewSiteHubWages = (1L << 24),
        [MobilePermission(25, 33554432, "ViewMobileTimeCard")]
        CanViewTimeCard = (1L << 25),

        [MobilePermission(26, 67108864, "ElapsedTime")]
        CanViewElapsedTime = (1L << 26),

        [MobilePermission(27, 134217728, "ApproveOwnTime")]
        ApproveOwnTime = (1L << 27),
        [MobilePermission(28, 268435456, "ApproveExceptions")]
        CanApproveOwnTimeWithExceptions = (1L << 28),


        [MobilePermission(29, 536870912, "ClockInToMySchedule")]
        CanClockInToSchedule = (1L << 29),

        /// <summary>
        /// Geotrakking permissions
        /// </summary>
        [MobilePermission(30, 1073741824, "WarnWhenClockingInOutsideGeofence")]
        WarnWhenClockingInOutsideGeofence = (1L << 30),
        /// <summary>
        /// 2147483648 does not fit in an int, hence the U suffix; 1L &lt;&lt; 31 is the positive
        /// long 2147483648 because the shift is done on a long.
        /// </summary>
        [MobilePermission(31, 2147483648U, "CommentWhenClockingInOutsideGeofence")]
        CommentWhenClockingInOutsideGeofence = (1L << 31),
        /// <summary>
        /// The key is spelled "RestricClockingInOutsideGeofence", differing from the member name;
        /// anything matching permissions by key must use this exact spelling.
        /// </summary>
        [MobilePermission(32, 4294967296, "RestricClockingInOutsideGeofence")]
        RestrictClockingInOutsideGeofence = (1L << 32),

        /// <summary>
        /// Geofence and network-time rules come in warn, comment and restrict triples, declared
        /// separately for clock-in and clock-out.
        /// </summary>
        [MobilePermission(33, 8589934592, "WarnWhenClockingOutOutsideGeofence")]
        WarnWhenClockingOutOutsideGeofence = (1L << 33),
        [MobilePermission(34, 17179869184, "CommentWhenClockingOutOutsideGeofence")]
        CommentWhenClockingOutOutsideGeofence = (1L << 34),
        [MobilePermission(35, 34359738368, "RestrictClockingOutOutsideGeofence")]
        RestrictClockingOutOutsideGeofence = (1L << 35),

        [MobilePermission(36, 68719476736, "EditMobileTimeCard")]
        CanAddAndEditTimeCards = (1L << 36),
        [MobilePermission(37, 137438953472, "DeleteMobileTimeCard")]
        CanDeleteTimeRecords = (1L << 37),

        [MobilePermission(38, 274877906944, "SupervisorApproveTime")]
        CanApproveForOthers = (1L << 38),
        [MobilePermission(39, 549755813888, "SupervisorApproveExceptions")]
        CanApproveWithExceptionsAtSupervisorLevel = (1L << 39),

        [MobilePermission(40, 1099511627776, "TimeOffRequestTimeOff")]
        CanCreateOwnTimeOffRequests = (1L << 40),


        /// <summary>
        /// The key names only approval, while the member covers both requesting and approving time
        /// off for others.
        /// </summary>
        [MobilePermission(41, 2199023255552, "TimeOffApproveTimeOffRequests")]
        CanRequestAndApproveTimeOffForOthers = (1L << 41),
        [MobilePermission(42, 4398046511104, "TimeOffApproveOwnTimeOffRequests")]
        CanApproveTimeOffForSelf = (1L << 42),

        [MobilePermission(43, 8796093022208, "NotificationSettingsViewUserSettings")]
        CanViewNotificationSettings = (1L << 43),
        [MobilePermission(44, 17592186044416, "NotificationSettingsEditUserSettings")]
        CanEditNotificationSettings = (1L << 44),

        [MobilePermission(45, 35184372088832, "ViewSchedulerV2Mobile")]
        CanViewSchedulesV2 = (1L << 45),

        [MobilePermission(46, 70368744177664, "ClockInFromSchedulerV2Mobile")]
        CanClockInToSchedulesV2 = (1L << 46),

        /// <summary>
        /// Network geofencing permissions
        /// </summary>
        [MobilePermission(47, 140737488355328, "WarnWhenClockingInNetworkTime")]
        WarnWhenClockingInNetworkTime = (1L << 47),
        [MobilePermission(48, 281474976710656, "CommentWhenClockingInNetworkTime")]
        CommentWhenClockingInNetworkTime = (1L << 48),
        [MobilePermission(49, 562949953421312, "RestrictClockingInNetworkTime")]
        RestrictClockingInNetworkTime = (1L << 49),

        [MobilePermission(50, 1125899906842624, "WarnWhenClockingOutNetworkTime")]
        WarnWhenClockingOutNetworkTime = (1L << 50),
        [MobilePermission(51, 2251799813685248, "CommentWhenClockingOutNetworkTime")]
        CommentWhenClockingOutNetworkTime = (1L << 51),
        /// <summary>
        /// Bit 52 is the highest used; the long backing type leaves room up to bit 62 before the
        /// sign bit, 1L &lt;&lt; 63, makes the value negative.
        /// </summary>
        [MobilePermission(52, 4503599627370496, "RestrictClockingOutNetworkTime")]
        RestrictClockingOutNetworkTime = (1L << 52),

        /// <summary>
        /// Client has access to the hours-based timesheets (Blazor timesheet page)
        /// </summary>
        [MobilePermission(53, 9007199254740992, "Timesheets")]
        Timesheets = (1L << 53),

        /// <summary>
        /// Second name of CanViewTimeCard that the Blazor pages use.
        /// </summary>
        [MobilePermission(25, 33554432, "ViewMobileTimeCard")]
        ViewTimeCard = CanViewTimeCard,

    }
}
