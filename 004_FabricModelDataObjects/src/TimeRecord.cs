/*
 * A single time record with location, cost code, start and stop times, hour totals, equipment and
 * problems, plus enums naming record problems and problem kinds. Several enum members are aliases
 * that share a value with another member.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Model.DataObjects;

[Serializable]
public class TimeRecord
{
    public Guid? TimeRecordId { get; set; }

    public DateTime Date { get; set; }

    public string LocationName { get; set; }

    public string LocationNumber { get; set; }

    public Guid? LocationId { get; set; }

    public string CostCodeName { get; set; }

    public string CostCodeNumber { get; set; }

    public Guid CostCodeId { get; set; }

    public DateTime? StartTime { get; set; }

    public DateTime? StopTime { get; set; }

    public Guid? StartRawEventId { get; set; }

    public Guid? StopRawEventId { get; set; }

    public bool StopIsVirtualPunch { get; set; }

    public double? OT1 { get; set; }

    public double? OT2 { get; set; }

    public double? Reg { get; set; }

    public double? Break { get; set; }

    public string Comments { get; set; }

    public TimeRecordType? _type;
    /// <summary>
    /// Reads never return null: a null _type yields the zero value of TimeRecordType, and setting
    /// null stores that zero value.
    /// </summary>
    public TimeRecordType? Type 
    { 
        get => _type ?? default;
        set => _type = value ?? default;
    }

    public IList<TimeRecordEquipment> Equipments { get; set; }

    public IList<TimeRecordProblem> Problems { get; set; }
}

/// <summary>
/// Aliases share values, so MissedMeal equals MealBreakMissed (6), and Enum.ToString on 6 may
/// return any of its names.
/// </summary>
public enum TimeRecordProblems
{
    Unknown = 0,
    MissingStartTime = 1,
    MissingStopTime = 2,
    MissingLocation = 3,
    MissingCostCode = 4,
    OverlappingTime = 5,
    MealBreakMissed = 6,
    MealBreakLength = 7,
    Error = 8,
    EarlyPunchInFromMealBreak = 9,
    MissingPayrollOutPunch = 10,
    InvalidSequence = 11,
    PunchError = Error,
    MissingInPunch = MissingStartTime,
    MissingOutPunch = MissingStopTime,
    MissingBreak = MealBreakMissed,
    BreakNotTaken = MealBreakMissed,
    MealMissed = MealBreakMissed,
    MissedMeal = MealBreakMissed,
    MissedMealBreak = MealBreakMissed,
    BreakLength = MealBreakLength,
    BreakTimeLength = MealBreakLength,
    MealTooLong = MealBreakLength,
    InvalidMealDuration = MealBreakLength,
}

[Serializable]
public class TimeRecordEquipment
{
    public Guid EquipmentId { get; set; }

    public string EquipmentName { get; set; }

    /// <summary>
    /// The empty constructor leaves EquipmentId as Guid.Empty and EquipmentName null.
    /// </summary>
    public TimeRecordEquipment()
    {
    }

    public TimeRecordEquipment(Guid id)
    {
        EquipmentId = id;
    }
}

/// <summary>
/// There are only two distinct values: TimeCard, MissingTime and Error equal Record (0), while
/// Break and Warning equal MealBreak (1).
/// </summary>
public enum TimeRecordProblemType
{
    Record = 0,
    MealBreak = 1,
    TimeCard = Record,
    MissingTime = Record,
    Error = Record,
    Break = MealBreak,
    Warning = MealBreak,
}

[Serializable]
public class TimeRecordProblem
{
    public DateTime TimeRecordTime { get; set; }

    public TimeRecordProblemType Type { get; set; }

    /// <summary>
    /// Lists the specific problems found at TimeRecordTime, all grouped under one Type.
    /// </summary>
    public IList<TimeRecordProblems> Problems { get; set; }
}
