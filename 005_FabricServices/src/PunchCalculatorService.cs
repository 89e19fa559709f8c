/*
 * Works out which punch creates, updates and deletes turn one saved time record (source) into its
 * edited form (target) for one employee, and packages them as a PunchChangeSet. A record's start
 * and stop are each a Connect punch, and the stop punch carries NoCostCodeGuid as its cost code.
 * With no source, every time present in target is created; otherwise change flags decide whether
 * the start punch is created or updated and whether the stop punch is created, updated or deleted,
 * using the raw event ids saved on source. The date range, equipment and comment helpers are
 * static and only read their arguments.
 */
using Fabric.Base;
using Fabric.Model;
using Fabric.Model.DataObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fabric.Services
{
    /// <summary>
    /// Computes the punches to send up to the server based on the difference between a previously saved state and the new state of the same day's punch summary
    /// </summary>
    public class PunchCalculatorService : IPunchCalculatorService
    {
        /// <summary>
        /// Supplies the current time for CreatedDate (converted to UTC), CreatedDateTimeOffset and
        /// the change set's ModifiedDate.
        /// </summary>
        private readonly IDateTimeService _dateTimeService;

        // This is sort of a fake cost code ID that is put on the ends of punches.
        // It's a mechanism to specify "no additional cost code" in a punch

        private readonly Guid NoCostCodeGuid = new Guid("3e7ce3dd-ca59-4878-840b-fca2abb43411"); 

        public PunchCalculatorService(IDateTimeService dateTimeService)
        {
            _dateTimeService = dateTimeService;
        }

        /// <summary>
        /// Target must be non-null, since its times are read on every path. Example: source
        /// 08:00-16:00 on cost code A and target the same times on cost code B give one update of
        /// the start punch (PunchId = source.StartRawEventId) and no stop change.
        /// </summary>
        public PunchChangeSet Calculate(Guid employeeId, TimeRecord source, TimeRecord target)
        {
            var creates = new List<Punch>();
            var updates = new List<Punch>();
            var deletes = new List<Guid>();

            if (source == null) // brand new punch summary
            {
                // LocationId.Value needs target.LocationId set whenever a start time is given; an
                // empty comment is sent as null.
                if (target.StartTime != null)
                {
                    // A start in a brand new summary requires a connect
                    creates.Add(new Punch() { PunchType = PunchType.Connect, EmployeeId = employeeId, LocationId = target.LocationId.Value, CostCodeId = target.CostCodeId, PunchTime = target.StartTime.Value, EquipmentIds = target.Equipments?.Select(e => e.EquipmentId).ToList(), PunchId = null, CreatedDate = _dateTimeService.Now.ToUniversalTime(), CreatedDateTimeOffset = _dateTimeService.Now, Comments = String.IsNullOrEmpty(target.Comments) ? (string)null : target.Comments });
                }

                if (target.StopTime != null)
                {
                    // Equipment goes on the stop punch only when there is no start punch to carry
                    // it, and the comment follows the same rule.
                    List<Guid> equipmentIds = null;
                    if (target.StartTime == null) // dont duplicate the equipment on the start and stop
                    {
                        equipmentIds = target.Equipments?.Select(e => e.EquipmentId).ToList();
                    }

                    // A stop in a brand new summary is a connect with the cost code end
                    creates.Add(new Punch() { PunchType = PunchType.Connect, EmployeeId = employeeId, LocationId = target.LocationId, CostCodeId = NoCostCodeGuid, PunchTime = target.StopTime.Value, EquipmentIds = equipmentIds, PunchId = null, CreatedDate = _dateTimeService.Now.ToUniversalTime(), CreatedDateTimeOffset = _dateTimeService.Now, Comments = target.StartTime == null ? target.Comments : null });
                }
            }
            else
            {
                // Each flag compares one part of the record; equipment is compared by id
                // membership and comments treat null and empty alike.
                var locationChanged = source.LocationId != target.LocationId;
                var ccChanged = source.CostCodeId != target.CostCodeId;
                var equipmentChanged = !IsEquipmentSame(source.Equipments, target.Equipments);
                var startTimeChanged = source.StartTime != target.StartTime;
                var stopTimeChanged = source.StopTime != target.StopTime;
                var commentChanged = IsCommentChanged(source.Comments, target.Comments);

                // Any change to a start-side field rewrites the start punch, but only while target
                // still has a start time.
                var isStartChanged =
                    (locationChanged || ccChanged || equipmentChanged || startTimeChanged || commentChanged) &&
                    target.StartTime != null;

                // The stop side changes on a new stop time, or on a comment change when there is
                // no start punch to hold the comment; a virtual source stop with no target stop
                // yields no stop change.
                var isStopChanged =
                    (stopTimeChanged || (target.StartTime == null && commentChanged)) &&
                    (!source.StopIsVirtualPunch || target.StopTime != null);

                if (isStartChanged)
                {
                    // create new start with new CC
                    if (source.StartTime == null)
                    {
                        // Source had no start punch, so the start is created rather than updated.
                        creates.Add(new Punch() { PunchType = PunchType.Connect, EmployeeId = employeeId, LocationId = target.LocationId, CostCodeId = target.CostCodeId, PunchTime = target.StartTime.Value, EquipmentIds = target.Equipments?.Select(e => e.EquipmentId).ToList(), PunchId = null, CreatedDate = _dateTimeService.Now.ToUniversalTime(), CreatedDateTimeOffset = _dateTimeService.Now, Comments = target.Comments });
                    }
                    else // update existing start
                    {
                        // PunchId names the stored start event to replace; the comment is sent
                        // only when it changed, otherwise null.
                        updates.Add(new Punch() { PunchType = PunchType.Connect, EmployeeId = employeeId, LocationId = target.LocationId, CostCodeId = target.CostCodeId, PunchTime = target.StartTime.Value, EquipmentIds = target.Equipments?.Select(e => e.EquipmentId).ToList(), PunchId = source.StartRawEventId, Comments = IsCommentChanged(source.Comments, target.Comments) ? target.Comments : null });
                    }
                }

                if (isStopChanged)
                {
                    // A virtual source stop is replaced by creating a new stop punch; the
                    // isStopChanged guard ensures target.StopTime has a value here.
                    if (source.StopIsVirtualPunch)
                    {
                        // dont duplicate the equipment on the start and stop because of merging complexity in the database sprocs for equipment (such as equipment start and stop with 0 minutes but a punch summary with duration)
                        creates.Add(new Punch() { PunchType = PunchType.Connect, EmployeeId = employeeId, LocationId = target.LocationId, CostCodeId = NoCostCodeGuid, PunchTime = target.StopTime.Value, EquipmentIds = null, PunchId = null, CreatedDate = _dateTimeService.Now.ToUniversalTime(), CreatedDateTimeOffset = _dateTimeService.Now, Comments = target.StartTime == null ? target.Comments : null });
                    }
                    else if (target.StopTime == null)
                    {
                        // Clearing the stop time deletes the stored stop event; StopRawEventId
                        // must have a value since .Value is read.
                        deletes.Add(source.StopRawEventId.Value);
                    }
                    else
                    {
                        // Moves the stored stop event to the new time, keeping the end-marker cost
                        // code; the comment is sent only when no start carries it and it changed.
                        updates.Add(new Punch() { PunchType = PunchType.Connect, EmployeeId = employeeId, LocationId = target.LocationId, CostCodeId = NoCostCodeGuid, PunchTime = target.StopTime.Value, EquipmentIds = null, PunchId = source.StopRawEventId, Comments = target.StartTime == null && IsCommentChanged(source.Comments, target.Comments) ? target.Comments : null });
                    }
                }
            }

            // Spans old and new times together, e.g. source 08:00-16:00 and target 07:30 with no
            // stop give 07:30 to 16:00.
            var (startDate, endDate) = FindDateRange(source, target);

            // Each change set covers a single employee and is tagged DeviceType.Connect.
            var punchChangeSet = new PunchChangeSet()
            {
                EmployeeIds = new List<Guid>() { employeeId },
                StartDate = startDate,
                EndDate = endDate,
                Creates = creates,
                Updates = updates,
                Deletes = deletes,
                DeviceTypeId = DeviceType.Connect,
                ModifiedDate = _dateTimeService.Now
            };

            return punchChangeSet;

        }

        /// <summary>
        /// Collects up to four non-null times; if all are null, Min throws
        /// InvalidOperationException on the empty list.
        /// </summary>
        public static (DateTime startDate, DateTime endDate) FindDateRange(TimeRecord source, TimeRecord target)
        {
            var list = new List<DateTime>();
            if (source != null)
            {
                if(source.StartTime != null)
                {
                    list.Add(source.StartTime.Value);
                }
            }

            if (source != null)
            {
                if (source.StopTime != null)
                {
                    list.Add(source.StopTime.Value);
                }
            }

            if (target.StartTime != null)
            {
                list.Add(target.StartTime.Value);
            }

            if (target.StopTime != null)
            {
                list.Add(target.StopTime.Value);
            }

            return (startDate: list.Min(), endDate: list.Max());
        }

        /// <summary>
        /// Order-insensitive membership test on EquipmentId, where a null list and an empty list
        /// count as different. Counts are compared but duplicates are not, so ids [a, a] and [a, b]
        /// compare equal.
        /// </summary>
        public static bool IsEquipmentSame(IList<TimeRecordEquipment> source, IList<TimeRecordEquipment> target)
        {
            if(source == null && target == null)
            {
                return true;
            }

            if (source == null && target != null)
            {
                return false;
            }

            if (source != null && target == null)
            {
                return false;
            }

            var sourceEquipmentIds = source.Select(e => e.EquipmentId).ToList();
            var targetEquipmentIds = target.Select(e => e.EquipmentId).ToList();

            if (sourceEquipmentIds.Count != targetEquipmentIds.Count)
            {
                return false;
            }

            foreach (var e in sourceEquipmentIds)
            {
                if (!targetEquipmentIds.Contains(e))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Null and empty count as the same absent comment; otherwise any ordinal difference,
        /// including case or whitespace, is a change.
        /// </summary>
        public static bool IsCommentChanged(string source, string target)
        {
            if (string.IsNullOrEmpty(source) && string.IsNullOrEmpty(target))
            {
                return false;
            }

            return source != target;
        }

    }
}
