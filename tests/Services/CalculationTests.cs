/*
 * Checks the calculation services without a server. It covers how a time record edit becomes punch
 * creates, updates and deletes, how punch history reconciles into worked minutes and meal breaks,
 * when meal break reminders are scheduled, and how time card DTOs and generated weeks are mapped.
 * Where results depend on the current time, a FixedClock with a set Now is used. The meal break
 * notifier runs on the real clock instead, so its punches are placed relative to DateTime.Now.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.Shared;
using Fabric.Services.Data.Shared.Dto;
using Fabric.Services.Data.TimeCard;
using Fabric.Services.Data.TimeCard.Dto;
using Newtonsoft.Json;
using Xunit;

namespace Fabric.Tests.Services;

public class CalculationTests
{
    /// <summary>
    /// These are random IDs, since the tests only need them to be distinct and never look them up
    /// in stored data.
    /// </summary>
    static readonly Guid Employee = Guid.NewGuid();
    static readonly Guid Job = Guid.NewGuid();
    /// <summary>
    /// This day falls on a Wednesday, the week start used in the generated time card test.
    /// </summary>
    static readonly DateTime Day = new(2026, 3, 4);

    [Fact]
    public void PunchCalculator_NewRecord_CreatesStartWithEquipmentAndStopWithNoCostCode()
    {
        var clock = new FixedClock();
        var equipment = Guid.NewGuid();
        var target = new TimeRecord
        {
            LocationId = Guid.NewGuid(), CostCodeId = Job, StartTime = Day.AddHours(8), StopTime = Day.AddHours(12),
            Equipments = new List<TimeRecordEquipment> { new() { EquipmentId = equipment } }, Comments = "",
        };

        // With no source record, every punch is new: one start punch and one stop punch.
        var changes = new PunchCalculatorService(clock).Calculate(Employee, null, target);

        Assert.Equal(2, changes.Creates.Count);
        // The start punch carries the record's cost code and equipment, and an empty comment comes
        // out as null.
        Assert.Equal(Job, changes.Creates[0].CostCodeId);
        Assert.Equal(new[] { equipment }, changes.Creates[0].EquipmentIds);
        Assert.Null(changes.Creates[0].Comments);
        // The stop punch uses the clock-out cost code and carries no equipment.
        Assert.Equal(TraService.ClockOutId, changes.Creates[1].CostCodeId);
        Assert.Null(changes.Creates[1].EquipmentIds);
        // The change set's range is the record's own start and stop times, 8:00 to 12:00, not
        // whole days.
        Assert.Equal((Day.AddHours(8), Day.AddHours(12)), (changes.StartDate, changes.EndDate));
        Assert.Equal(DeviceType.Connect, changes.DeviceTypeId);
    }

    [Fact]
    public void PunchCalculator_Edits_UpdateStartCreateVirtualStopAndDeleteRemovedStop()
    {
        var calculator = new PunchCalculatorService(new FixedClock());
        var start = Guid.NewGuid();
        var stop = Guid.NewGuid();
        // The source has a stored start punch, but its stop is virtual, so no stored stop punch
        // exists to update.
        var source = new TimeRecord { LocationId = Guid.NewGuid(), CostCodeId = Job, StartTime = Day.AddHours(8), StartRawEventId = start, StopIsVirtualPunch = true };

        // A moved location updates the start punch; a stop added to a virtual stop is created.
        var edited = new TimeRecord { LocationId = Guid.NewGuid(), CostCodeId = Job, StartTime = Day.AddHours(8), StopTime = Day.AddHours(17) };
        // Only the location differs at the start, and that alone produces an update of the
        // existing punch ID. The 17:00 stop has no stored punch, so it is a create.
        var changes = calculator.Calculate(Employee, source, edited);
        Assert.Equal(start, Assert.Single(changes.Updates).PunchId);
        Assert.Equal(Day.AddHours(17), Assert.Single(changes.Creates).PunchTime);
        Assert.Empty(changes.Deletes);

        // A real stop that is cleared is deleted, and nothing else changes.
        source = new TimeRecord { LocationId = edited.LocationId, CostCodeId = Job, StartTime = Day.AddHours(8), StopTime = Day.AddHours(17), StartRawEventId = start, StopRawEventId = stop };
        // Start values are unchanged, so there is no update. The cleared stop had its own raw
        // event, and that ID is the single delete.
        changes = calculator.Calculate(Employee, source, new TimeRecord { LocationId = edited.LocationId, CostCodeId = Job, StartTime = Day.AddHours(8) });
        Assert.Equal(new[] { stop }, changes.Deletes);
        Assert.Empty(changes.Updates);
        Assert.Empty(changes.Creates);
    }

    [Fact]
    public void Tra_CountsWorkedMinutesAndMealBreaks_AndClosesAnOpenSpanAtNow()
    {
        // Now is 18:00, and it matters only for closing a span that is left open.
        var clock = new FixedClock { Now = Day.AddHours(18) };
        var punches = new List<TraPunch>
        {
            new() { CostCodeId = TraService.MealBreakId, TouchDate = Day.AddHours(12) },
            new() { CostCodeId = Job, TouchDate = Day.AddHours(8) },
            new() { CostCodeId = Job, TouchDate = Day.AddHours(12.5) },
            new() { CostCodeId = TraService.ClockOutId, TouchDate = Day.AddHours(16) },
        };
        // Sorted by time, work runs 8:00 to 12:00 for 240 minutes, the break from 12:00 to 12:30
        // is not counted, and work from 12:30 to 16:00 adds 210. That gives 450 minutes and one
        // break, even though the meal punch is listed first.
        Assert.Equal((450, 1), new TraService(clock).Reconcile(punches));

        // A punch at 17:00 with no clock-out after it is closed at Now, 18:00, which adds 60
        // minutes for a total of 510.
        punches.Add(new() { CostCodeId = Job, TouchDate = Day.AddHours(17) });
        Assert.Equal((510, 1), new TraService(clock).Reconcile(punches));
    }

    static (MealBreakNotifierService Service, Recorder<IMealBreakSchedulerService> Scheduler) Notifier()
    {
        // The recorder keeps every scheduler call, with its method name and arguments, in call
        // order.
        var (scheduler, recorder) = Recorder<IMealBreakSchedulerService>.Create();
        var localization = new LocalizationService(new AppPrefsService(new MemoryPrefs()), new FixedClock());
        // This TraService uses the real clock to match the punches built from DateTime.Now.
        // Localization runs on default prefs, so texts stay in English.
        return (new MealBreakNotifierService(scheduler, new TraService(new DateTimeService()), localization), recorder);
    }

    /// <summary>
    /// Punch history travels as JSON. The settings ask for a break after 300 worked minutes,
    /// lasting 30, with reminders 15 minutes before the break and 5 minutes before its end.
    /// </summary>
    static MealBreakNotificationInfo Info(params TraPunch[] punches) => new()
    {
        PunchHistory = JsonConvert.SerializeObject(punches), MealBreakTimeWorkedMinimum = 300, MealBreakDuration = 30,
        NotifyBeforeBreak = true, NotifyBeforeBreakTime = 15, NotifyBeforeBreakEnd = true, NotifyBeforeBreakEndTime = 5,
    };

    [Fact]
    public void MealBreakNotifier_SchedulesTheReminderBeforeTheBreakAndBeforeItsEnd()
    {
        var (service, scheduler) = Notifier();

        // Clocked in 290 minutes ago: the break is due in 10 minutes, so the reminder is due now.
        service.HandleUserClockEvent(Info(new TraPunch { CostCodeId = Job, TouchDate = DateTime.Now.AddMinutes(-290) }));
        // The first recorded call is a cancel, made ahead of any scheduling.
        Assert.Equal("Cancel", scheduler.Calls[0].Method);
        var start = Assert.Single(scheduler.Calls, c => c.Method == "Schedule").Args;
        Assert.Equal(MealBreakNotifierService.MealBreakStartNotificationCode, start[0]);
        // The break is due in 300 − 290 = 10 minutes. Less the 15-minute lead that gives −5, and
        // the reminder is scheduled with 0.
        Assert.Equal(0, start[1]);
        Assert.Equal("Upcoming meal break", start[2]);

        // On a break for 10 of 30 minutes: the end reminder comes 5 minutes before the end.
        scheduler.Calls.Clear();
        service.HandleUserClockEvent(Info(new TraPunch { CostCodeId = TraService.MealBreakId, TouchDate = DateTime.Now.AddMinutes(-10) }));
        var stop = Assert.Single(scheduler.Calls, c => c.Method == "Schedule").Args;
        Assert.Equal(MealBreakNotifierService.MealBreakStopNotificationCode, stop[0]);
        // The break ends 30 − 10 = 20 minutes from now. Less the 5-minute lead, that gives 15.
        Assert.Equal(15, stop[1]);
    }

    [Fact]
    public void MealBreakNotifier_SchedulesNothingForALateBreakOrAfterClockingOut()
    {
        var (service, scheduler) = Notifier();
        // At 320 worked minutes the reminder time has already passed, and after a clock-out no
        // break is pending. Neither event schedules anything, but each one still cancels.
        service.HandleUserClockEvent(Info(new TraPunch { CostCodeId = Job, TouchDate = DateTime.Now.AddMinutes(-320) }));
        service.HandleUserClockEvent(Info(new TraPunch { CostCodeId = TraService.ClockOutId, TouchDate = DateTime.Now.AddMinutes(-5) }));
        Assert.DoesNotContain(scheduler.Calls, c => c.Method == "Schedule");
        Assert.Equal(2, scheduler.Calls.Count(c => c.Method == "Cancel"));
        // The first call gives 300 − 320 = −20, a break start already passed. With the first
        // argument at 1, the result moves 300 minutes later, to 280.
        Assert.Equal(-20, MealBreakNotifierService.CalculateTimeUntilBreakStarts(0, 300, 320, 15));
        Assert.Equal(280, MealBreakNotifierService.CalculateTimeUntilBreakStarts(1, 300, 320, 15));
    }

    [Fact]
    public void TimeCardDtoConversions_MapsTypesExceptionBitsAndMealBreakStrings()
    {
        // Bits 1, 8 and 64 are set in the exception mask.
        var record = new TimeRecordSimpleDto
        {
            type = "MealBreak", exceptions = new TimeRecordExceptionDto { exceptionType = 1 | 8 | 64 },
            mealBreakExceptions = new List<string> { "MissingBreak", "Surprise" },
        }.ToTimeRecord();

        Assert.Equal(TimeRecordType.MealBreak, record.Type);
        // The three set bits map, in bit order, to these three problems in the first problem
        // group.
        Assert.Equal(new[] { TimeRecordProblems.MissingStartTime, TimeRecordProblems.MissingCostCode, TimeRecordProblems.Error }, record.Problems[0].Problems);
        Assert.Equal(TimeRecordProblemType.Break, record.Problems[1].Type);
        // A known meal break string maps to its problem, and the unknown one becomes Error.
        Assert.Equal(new[] { TimeRecordProblems.MissingBreak, TimeRecordProblems.Error }, record.Problems[1].Problems);
        // A type string that matches no TimeRecordType falls back to Edited.
        Assert.Equal(TimeRecordType.Edited, new TimeRecordSimpleDto { type = "NotAType" }.ToTimeRecord().Type);
        Assert.Empty(TimeCardDtoConversions.FromBits(0));
    }

    [Fact]
    public void TimeCardDataProvider_FillsMissingWeeksAndMarksClosedAndApprovedWeeks()
    {
        var other = Guid.NewGuid();
        var cards = new List<TimeCard> { new() { StartOfWeek = Day, Employee = new Employee { EmployeeId = Employee } } };

        // Covers two employees over two weeks that start on Wednesday, with one card already in
        // the list.
        TimeCardDataProvider.GenerateMissingTimeCards(cards, new[] { Employee, other }, (Day, Day.AddDays(13), DayOfWeek.Wednesday), new FixedClock());

        // The existing card is kept and three are added: the second week for the first employee
        // and both weeks for the other.
        Assert.Equal(4, cards.Count);
        Assert.Equal(new[] { Day, Day.AddDays(7) }, cards.Where(c => c.Employee.EmployeeId == other).Select(c => c.StartOfWeek));

        // The first week ends inside a closed period; the second starts an approved one.
        var periods = new[]
        {
            (Employee, new PayPeriod { StartDate = Day.AddDays(-14), StopDate = Day.AddDays(5), IsClosed = true }, false),
            (Employee, new PayPeriod { StartDate = Day.AddDays(6), StopDate = Day.AddDays(13) }, true),
        };
        // Each period comes with its employee and approval flag, and the other employee has none.
        TimeCardDataProvider.AssignPayPeriodAndApprovalToTimeCards(cards, periods);

        var first = cards.Single(c => c.Employee.EmployeeId == Employee && c.StartOfWeek == Day);
        var second = cards.Single(c => c.Employee.EmployeeId == Employee && c.StartOfWeek == Day.AddDays(7));
        // The first week overlaps both periods and comes back closed and approved, with the next
        // week marked unavailable.
        Assert.True(first.IsClosed);
        Assert.True(first.IsApproved);
        Assert.False(first.IsNextWeekAvailable);
        // The second week lies inside the open, approved period, and its next week is available.
        Assert.False(second.IsClosed);
        Assert.True(second.IsApproved);
        Assert.True(second.IsNextWeekAvailable);
        // The employee with no periods keeps neither flag.
        Assert.All(cards.Where(c => c.Employee.EmployeeId == other), c => Assert.False(c.IsClosed || c.IsApproved));
    }
}
