/*
 * Fetches time record summaries for a set of employees from a remote API and turns them into one
 * time card per employee per week. Get and GetPayPeriodAndApprovalSummaries each build a Refit
 * client inside the base class's WithAuthorization wrapper, log an analytics event, and send the
 * employee list and date range. GetForTimeCards calls Get once, cuts the response into seven-day
 * windows starting at startDate, and builds the cards from it. It maps each record's exception
 * flags, meal-break strings and equipment through the private static helpers. It also derives each
 * card's closed and approved state from the pay periods and approvals in the same response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.PayPeriod.Dto;
using Fabric.Services.Data.TimeRecord.Dto;
using Fabric.Services.Data.UserSession;
using Refit;

namespace Fabric.Services.Data.TimeRecord
{
    /// <summary>
    /// Takes the API URL service and the WithAuthorization wrapper from the base class;
    /// WithAuthorization hands each request lambda the auth value that is passed as the first API
    /// argument.
    /// </summary>
    public class TimeRecordRemoteDataProvider : BaseRemoteDataProvider, ITimeRecordRemoteDataProvider
    {
        /// <summary>
        /// Used only to record a custom analytics event just before each API call.
        /// </summary>
        private readonly IAnalyticsService _analyticsService;

        public TimeRecordRemoteDataProvider (IApiUrlService apiUrlService, IDateTimeService dateTimeService,
            ISessionService sessionService, IAnalyticsService analyticsService) 
            : base(apiUrlService, dateTimeService, sessionService)
        {
            _analyticsService = analyticsService;
        }

        public Task<TimeRecordSummaryReturnDto> Get(List<Guid> employeeGuids, DateTime startDate, DateTime endDate)
        {
            return WithAuthorization(async (auth) =>
            {
                // Each call builds a new HttpClient with a logging handler, plus a Refit proxy,
                // pointed at the V4 API base URL.
                var providerService = RestService.For<IApiService>(new HttpClient(new HttpLoggingHandler())
                {
                    BaseAddress = _apiUrlService.ResolveV4ApiUrl()
                });

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall,
                    AnalyticsService.Value.TimeRecordSummary);

                // DateOnly.FromDateTime drops the time of day, so a start of 08:30 on a date still
                // requests that whole date.
                return await providerService.Get(auth, new TimeRecordSummaryRequestDto
                {
                    Employees = employeeGuids,
                    StartDate = DateOnly.FromDateTime(startDate),
                    EndDate = DateOnly.FromDateTime(endDate)
                });
            });
        }

        /// <summary>
        /// Makes only one Get call for all employees and weeks. The cards are ordered by week
        /// first, then by the order of employeeGuids, and each card covers a half-open seven-day
        /// window.
        /// </summary>
        public async Task<List<Model.DataObjects.TimeCard>> GetForTimeCards(List<Guid> employeeGuids, DateTime startDate, DateTime endDate)
        {
            var timeCards = new List<Model.DataObjects.TimeCard>();
            
            var timeCardDtos = await Get(employeeGuids, startDate, endDate);
            // Whole weeks are truncated and the loop below is inclusive. A 13-day span gives 1, so
            // two weeks (days 0–6 and 7–13). An exact 14-day span gives 2, so three weeks, the
            // last one starting on the end date.
            var totalWeeks = (int)((endDate - startDate).TotalDays / 7);
            
            for (var i = 0; i <= totalWeeks; i++)
            {
                var startOfWeek = startDate.AddDays(7 * i);
                foreach (var employeeGuid in employeeGuids)
                {
                    // First throws InvalidOperationException, which fails the whole call, when the
                    // response has no summary for a requested employee. When several summaries
                    // match, only the first is used.
                    var timeCardDto = timeCardDtos.TimeRecordsSummary.First(x => x.EmployeeInfo.EmployeeGuid == employeeGuid);
                    var employeeInfo = timeCardDto.EmployeeInfo;
                    // DailyApprovals keeps only the approval dates in [startOfWeek, startOfWeek +
                    // 7 days) and turns them into midnight DateTimes. LastUpdated uses local time.
                    var timeCard = new Model.DataObjects.TimeCard
                    {
                        Employee = new Model.DataObjects.Employee
                        {
                            EmployeeId = employeeGuid,
                            EmployeeFirstName = employeeInfo.FirstName,
                            EmployeeMiddleName = employeeInfo.MiddleName,
                            EmployeeLastName = employeeInfo.LastName,
                            EmployeeNumber = employeeInfo.EmployeeNumber,
                            EmployeeSuffix = employeeInfo.EmployeeSuffix
                        },
                        TimeRecords = new List<Model.DataObjects.TimeRecord>(),
                        StartOfWeek = startOfWeek,
                        LastUpdated = DateTime.Now,
                        DailyApprovals = new List<DateTime>(
                            timeCardDto.DailyApprovals.Where(x => 
                                x.Key >= DateOnly.FromDateTime(startOfWeek) && x.Key < DateOnly.FromDateTime(startOfWeek.AddDays(7)))
                                .Select(x => x.Key.ToDateTime(TimeOnly.MinValue)))
                    };
                    // Records use the same half-open window, and WorkDate keeps its time here, so
                    // a record at 23:00 on the seventh day still belongs to this week.
                    var timeCardTimeRecordDtos = timeCardDto.TimeRecords
                        .Where(x => x.WorkDate >= startOfWeek && x.WorkDate < startOfWeek.AddDays(7))
                        .ToList();
                    // A week with no records still gets a card, but IsClosed and IsApproved keep
                    // their defaults because only the other branch sets them.
                    if (timeCardTimeRecordDtos == null == true || timeCardTimeRecordDtos.Count == 0)
                    {
                        //create time card with no times
                        timeCards.Add(timeCard);
                    }
                    else
                    {
                        // Both flags are sticky: once a record sets one to true, later records in
                        // the same week cannot clear it.
                        var payPeriodIsClosed = false;
                        var payPeriodOrWeekHasApproval = false;
                        foreach (var timeRecord in timeCardTimeRecordDtos)
                        {
                            var exceptions = new List<TimeRecordProblem>();
                            // A record gets at most two problem entries, one for missing-data
                            // flags and one for meal-break issues, and each is added only when it
                            // is not null.
                            var missingTimeExceptions = GetExceptions(timeRecord.TimeRecordExceptions, timeRecord.WorkDate);
                            if (missingTimeExceptions != null)
                                exceptions.Add(missingTimeExceptions);

                            // Meal-break strings are matched by the record's date alone, so every
                            // record on the same day gets the same meal-break problems.
                            var mealBreakSummaryDtos = timeCardDto.MealBreakExceptions.Where(x => x.Key == DateOnly.FromDateTime(timeRecord.WorkDate)).SelectMany(x => x.Value).ToList();

                            var mealBreakExceptions = GetMealBreakExceptions(mealBreakSummaryDtos, timeRecord.WorkDate);

                            if (mealBreakExceptions != null)
                                exceptions.Add(mealBreakExceptions);


                            // A null cost-code guid becomes Guid.Empty, and the overtime, regular
                            // and break hours are cast to double.
                            timeCard.TimeRecords.Add(new Model.DataObjects.TimeRecord
                            {
                                TimeRecordId = timeRecord.TimeRecordGuid,
                                Date = timeRecord.WorkDate,
                                LocationName = timeRecord.LocationName,
                                LocationNumber = timeRecord.LocationNumber,
                                LocationId = timeRecord.LocationGuid,
                                CostCodeName = timeRecord.CostCodeDescription,
                                CostCodeNumber = timeRecord.CostCodeNumber,
                                CostCodeId = timeRecord.CostCodeGuid != null ? (Guid)timeRecord.CostCodeGuid : Guid.Empty,
                                StartTime = timeRecord.StartTime,
                                StopTime = timeRecord.StopTime,
                                StartRawEventId = timeRecord.StartPunchGuid,
                                StopRawEventId = timeRecord.StopPunchGuid,
                                StopIsVirtualPunch = timeRecord.StopIsVirtualPunch,
                                OT1 = (double)timeRecord.OT1,
                                OT2 = (double)timeRecord.OT2,
                                Reg = (double)timeRecord.Regular,
                                Break = (double)timeRecord.Break,
                                Comments = timeRecord.Comments,
                                Type = timeRecord.TimeRecordType,
                                Equipments = ToEquipment(timeRecord.TimeRecordSummaryEquipmentModels),
                                Problems = exceptions
                            });
                            // A record whose pay period is not in the response changes neither
                            // flag.
                            var payPeriod = timeCardDtos.PayPeriods.FirstOrDefault(x => x.PayPeriodId == timeRecord.PayPeriodId);
                            
                            // A week that spans two pay periods is closed if any of its records
                            // falls in a closed pay period.
                            if (payPeriod != null && payPeriodIsClosed == false)
                            {
                                payPeriodIsClosed = payPeriod.State == PayPeriodState.Closed;
                            }

                            // Periods that use daily approval never set IsApproved here. For other
                            // periods, an employee approval, a supervisor approval or a sign-off
                            // each counts as approved.
                            if (payPeriod != null
                                && payPeriod.IsDailyApproval == false
                                && payPeriodOrWeekHasApproval == false)
                            {
                                var approvals = timeCardDto.PayPeriodApprovals.FirstOrDefault(x => x.Key == timeRecord.PayPeriodId)
                                    .Value;
                                // When no approvals entry is found, the flag stays as it was and
                                // later records can still set it.
                                if (approvals != null)
                                {
                                    payPeriodOrWeekHasApproval = approvals.HasEmployeeApproval ||
                                                                 approvals.HasSupervisorApproval ||
                                                                 approvals.HasSignOff;
                                }
                            }
                        }

                        timeCard.IsClosed = payPeriodIsClosed;
                        timeCard.IsApproved = payPeriodOrWeekHasApproval;
                                
                        timeCards.Add(timeCard);
                    }
                }
            }
            
            return timeCards;
        }

        /// <summary>
        /// Maps the meal-break strings by exact, case-sensitive match: MissingBreak becomes
        /// BreakNotTaken and BreakLength becomes BreakTimeLength. Any other string is ignored and
        /// duplicates are kept. An empty or wholly unrecognised list returns null, so the caller
        /// adds nothing.
        /// </summary>
        private static TimeRecordProblem GetMealBreakExceptions(List<string> list, DateTime workDate)
        {
            var problems = new List<TimeRecordProblems>();

            foreach (var type in list)
            {
                if (type == "MissingBreak") problems.Add(TimeRecordProblems.BreakNotTaken);
                else if (type == "BreakLength")
                    problems.Add(TimeRecordProblems.BreakTimeLength);
            }

            return problems.Count == 0
                ? null
                : new TimeRecordProblem
                {
                    TimeRecordTime = workDate,
                    Type = TimeRecordProblemType.MealBreak,
                    Problems = problems
                };
        }

        /// <summary>
        /// Turns the flags into one MissingTime problem that lists each recognised flag in a fixed
        /// order; for example, MissingStartTime | MissingCostCode gives [MissingStartTime,
        /// MissingCostCode]. None, or a value whose set flags are all unmapped, returns null.
        /// </summary>
        private static TimeRecordProblem GetExceptions(TimeRecordExceptionTypes timeRecordExceptions, DateTime workDate)
        {
            if (timeRecordExceptions == TimeRecordExceptionTypes.None)
                return null;
            var problems = new List<TimeRecordProblems>();

            if (timeRecordExceptions.HasFlag(TimeRecordExceptionTypes.MissingStartTime))
                problems.Add(TimeRecordProblems.MissingStartTime);
            if (timeRecordExceptions.HasFlag(TimeRecordExceptionTypes.MissingStopTime))
                problems.Add(TimeRecordProblems.MissingStopTime);
            if (timeRecordExceptions.HasFlag(TimeRecordExceptionTypes.MissingLocation))
                problems.Add(TimeRecordProblems.MissingLocation);
            if (timeRecordExceptions.HasFlag(TimeRecordExceptionTypes.MissingCostCode))
                problems.Add(TimeRecordProblems.MissingCostCode);
            if (timeRecordExceptions.HasFlag(TimeRecordExceptionTypes.OverlappingTime))
                problems.Add(TimeRecordProblems.OverlappingTime);

            return problems.Count == 0
                ? null
                : new TimeRecordProblem
                {
                    TimeRecordTime = workDate,
                    Type = TimeRecordProblemType.MissingTime,
                    Problems = problems
                };
        }

        /// <summary>
        /// Returns null instead of an empty list when there is no equipment. Entries with the same
        /// EquipmentGuid collapse to the first one, which keeps that entry's name and the input
        /// order.
        /// </summary>
        private static List<TimeRecordEquipment> ToEquipment(List<TimeRecordSummaryEquipmentDto> dtos)
        {
            List<TimeRecordEquipment> equipments = null;
            if (dtos.Count != 0)
            {
                equipments = new List<TimeRecordEquipment>();
                foreach (var dto in dtos.GroupBy(x => x.EquipmentGuid).Select(x => x.First()))
                {
                    equipments.Add(
                        new TimeRecordEquipment
                        {
                            EquipmentId = dto.EquipmentGuid,
                            EquipmentName = dto.Name
                        });
                }
            }

            return equipments;
        }

        /// <summary>
        /// Uses the same client setup and request shape as Get but calls the approval-summary
        /// endpoint. It logs the same TimeRecordSummary analytics value, so analytics cannot tell
        /// the two calls apart.
        /// </summary>
        public Task<List<PayPeriodAndApprovalsSummaryDto>> GetPayPeriodAndApprovalSummaries(List<Guid> employeeGuids, DateTime startDate, DateTime endDate)
        {
            return WithAuthorization(async (auth) =>
            {
                var providerService = RestService.For<IApiService>(new HttpClient(new HttpLoggingHandler())
                {
                    BaseAddress = _apiUrlService.ResolveV4ApiUrl()
                });
                
                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall,
                    AnalyticsService.Value.TimeRecordSummary);

                return await providerService.GetApprovalSummaries(auth, new TimeRecordSummaryRequestDto
                {
                    Employees = employeeGuids,
                    StartDate = DateOnly.FromDateTime(startDate),
                    EndDate = DateOnly.FromDateTime(endDate)
                });
            });
        }
    }
}
