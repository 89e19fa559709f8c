/*
 * Builds weekly time cards for a set of employees and hands them back from a local store. When the
 * device is online it fetches cards from the remote service and replaces each employee's local
 * cards with them. The live path also fills in missing weeks, looks up pay periods and their
 * approval state, marks daily approvals and sets each card's closed, approved and next-week flags.
 * Whatever the connectivity, the result is read back from the local store and null collections are
 * replaced with empty ones, so callers never see null lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fabric.Base;
using Refit;
using Fabric.Services.Data.PayPeriod;
using Fabric.Services.Data.Approval;

namespace Fabric.Services.Data.TimeCard
{
    using Fabric.Model.DataObjects;

    public class TimeCardDataProvider : ITimeCardDataProvider
    {
        /// <summary>
        /// The local store is the only source of returned cards; the remote providers only feed it
        /// during GetTimeCards.
        /// </summary>
        private readonly ITimeCardLocalDataProvider _localDataProvider;
        private readonly ITimeCardRemoteDataProvider _remoteDataProvider;
        private readonly IPayPeriodRemoteDataProvider _remotePayPeriodProvider;
        private readonly IApprovalRemoteDataProvider _remoteApprovalStateProvider;
        private readonly IDateTimeService _dateTimeService;
        private readonly IConnectivityService _connectivityService;


        public TimeCardDataProvider(ITimeCardLocalDataProvider localDataProvider, ITimeCardRemoteDataProvider remoteDataProvider, IPayPeriodRemoteDataProvider remotePayPeriodProvider, IApprovalRemoteDataProvider remoteApprovalStateProvider, IDateTimeService dateTimeService, IConnectivityService connectivityService)
        {
            _localDataProvider = localDataProvider;
            _remoteDataProvider = remoteDataProvider;
            _remotePayPeriodProvider = remotePayPeriodProvider;
            _remoteApprovalStateProvider = remoteApprovalStateProvider;
            _dateTimeService = dateTimeService;
            _connectivityService = connectivityService;
        }

        public TimeRecord GetLocalById(Guid timeRecordId)
        {
            return _localDataProvider.GetById(timeRecordId);
        }

        public Task<Guid> UpdateTimeRecord(Guid employeeId, TimeRecord timeRecord)
        {
            return _remoteDataProvider.UpdateTimeRecord(employeeId, timeRecord);
        }

        public Task<Guid> DeleteTimeRecord(Guid employeeId, TimeRecord timeRecord)
        {
            return _remoteDataProvider.DeleteTimeRecord(employeeId, timeRecord);
        }

        /// <summary>
        /// Failures in any remote or local call are logged by LogException and then rethrown
        /// unchanged.
        /// </summary>
        public async Task<List<TimeCard>> GetTimeCards(IEnumerable<Guid> employeeIds, DateTime fromDate, DateTime toDate, DayOfWeek startOfWeek, bool useServerCache)
        {
            try
            {
                if (_connectivityService.HasConnectivity)
                {
                    List<TimeCard> timeCards;
                    IEnumerable<PayPeriod> payPeriods = null;

                    // The cached path only gathers the server's cards; it skips gap filling,
                    // pay-period lookup and approval flags, so those fields keep whatever the
                    // server sent.
                    if (useServerCache)
                    {
                        IEnumerable<TimeCard>[] cachedTimeCards = await Task.WhenAll(employeeIds.Select(async e =>
                            await _remoteDataProvider.GetCachedTimeCards(e, fromDate, toDate, startOfWeek)));

                        timeCards = cachedTimeCards.SelectMany(t => t).ToList();
                    }
                    else
                    {
                        IEnumerable<TimeCard>[] queriedTimeCards = await Task.WhenAll(employeeIds.Select(async e =>
                            await _remoteDataProvider.GetLiveTimeCards(e, fromDate, toDate, startOfWeek)));

                        timeCards = queriedTimeCards.SelectMany(t => t).ToList();

                        // Gap filling runs before flag assignment so that placeholder weeks also
                        // get their IsClosed, IsApproved and IsNextWeekAvailable values.
                        GenerateMissingTimeCards(timeCards, employeeIds, (fromDate, toDate, startOfWeek), _dateTimeService);

                        // The range is stretched by seven days so that the pay period covering the
                        // week after toDate is loaded, which AssignPayPeriodAndApprovalToTimeCards
                        // needs for IsNextWeekAvailable.
                        payPeriods = await _remotePayPeriodProvider.Get(fromDate, toDate.AddDays(7));

                        // Every employee is paired with every pay period, e.g. 2 employees and 3
                        // periods give 6 pairs, each checked by its own concurrent approval call.
                        var employeePayPeriods = employeeIds.SelectMany(e => payPeriods.Select(p => (e, p))).ToList();
                        bool[] finalized = await Task.WhenAll(employeePayPeriods.Select(async ep => await _remoteApprovalStateProvider.IsPeriodApproved(ep.e, ep.p.Id)));

                        // Task.WhenAll returns results in input order, so zipping by position
                        // pairs each approval result with the pair it was requested for.
                        var employeePayPeriodsWithIsFinalized = employeePayPeriods.Zip(finalized, (e, a) => (e.e, e.p, a));

                        AssignPayPeriodAndApprovalToTimeCards(timeCards, employeePayPeriodsWithIsFinalized);

                        foreach (var payPeriod in payPeriods.Where(p => p.IsDailyApproval))
                        {
                            var dailyApprovals = await _remoteApprovalStateProvider.DailyTimeCardSummary(payPeriod.Id, employeeIds.ToList(), payPeriod.IsClosed);

                            foreach (var timeCard in timeCards)
                            {
                                var weekStart = timeCard.StartOfWeek;
                                // The week window runs from the week start to one minute before
                                // the same time seven days later, e.g. a week starting at midnight
                                // ends at 23:59 on its seventh day.
                                var weekStop = weekStart.Date.AddDays(7).AddMinutes(-1);
                                foreach (var s in dailyApprovals.Where(s => s.Employee.Id == timeCard.Employee.EmployeeId && s.StartDate >= weekStart && s.StopDate <= weekStop))
                                {
                                    // A day is recorded only if at least one of the three approval
                                    // kinds is present; its StartDate is what gets added.
                                    if (s.HasEmployeeApproval || s.HasSupervisorApproval || s.HasSignOffApproval)
                                    {
                                        timeCard.DailyApprovals.Add(s.StartDate);
                                    }
                                }
                            }
                        }
                    }

                    // Each employee's local cards are removed before the new ones are added, so
                    // the store holds just the latest download for those employees and no
                    // duplicates.
                    employeeIds.ToList().ForEach(_localDataProvider.Remove);

                    foreach (var timeCard in timeCards)
                    {
                        _localDataProvider.Add(timeCard);
                    }
                }

                // Offline, this is reached directly and returns whatever the store already held
                // for the date range.
                var returnVal = employeeIds.SelectMany(e => _localDataProvider.Get(e, fromDate, toDate)).ToList();

                foreach (var tc in returnVal)
                {
                    if (tc.TimeRecords != null)
                    {
                        foreach (var tr in tc.TimeRecords)
                            if (tr.Problems == null) tr.Problems = new List<TimeRecordProblem>();
                    }
                    else
                    {
                        tc.TimeRecords = new List<TimeRecord>();
                    }

                    tc.DailyApprovals ??= new();
                }

                return returnVal;
            }
            catch (Exception e)
            {
                LogException(e);
                throw;
            }
        }

        /// <summary>
        /// A flattened copy of one employee/pay-period/approval triple, used only for the date
        /// lookups below.
        /// </summary>
        private sealed class PayPeriodWithApproval
        {
            public Guid EmployeeId { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime StopDate { get; set; }
            public bool IsClosed { get; set; }
            public bool IsApproved { get; set; }
            public int Id { get; set; }
        }

        /// <summary>
        /// For each card, the first period containing the week's start date and the first
        /// containing its stop date are both checked, so a week that straddles two periods is
        /// closed or approved if either period is. Example: a week starting on day D with one
        /// period ending on D+3 and another starting on D+4 takes flags from both. A card whose
        /// Employee is null matches no period and ends with both flags false.
        /// </summary>
        public static void AssignPayPeriodAndApprovalToTimeCards(List<TimeCard> timeCards, IEnumerable<(Guid EmployeeId, PayPeriod Period, bool IsApproved)> payPeriodsWithApprovals)
        {
            var employeeIdsWithApprovals = new List<PayPeriodWithApproval>();
            foreach (var e in payPeriodsWithApprovals)
            {
                employeeIdsWithApprovals.Add(new PayPeriodWithApproval
                {
                    EmployeeId = e.EmployeeId,
                    StartDate = e.Period.StartDate,
                    StopDate = e.Period.StopDate,
                    IsClosed = e.Period.IsClosed,
                    IsApproved = e.IsApproved,
                    Id = e.Period.Id
                });
            }

            foreach(var timeCard in timeCards)
            {
                var employeePeriods = employeeIdsWithApprovals.Where(p => p.EmployeeId == timeCard?.Employee?.EmployeeId);

                var weekStart = timeCard.StartOfWeek;
                var weekStop = weekStart.Date.AddDays(7).AddMinutes(-1);

                var thisWeek = employeePeriods.FirstOrDefault(p => p.StartDate.Date <= weekStart.Date && p.StopDate.Date >= weekStart.Date);
                var overlapsFinalizationBoundaryAfterStart = employeePeriods.FirstOrDefault(p => p.StartDate.Date <= weekStop.Date && p.StopDate.Date >= weekStop.Date);

                timeCard.IsClosed = (thisWeek != null && thisWeek.IsClosed) ||
                                    (overlapsFinalizationBoundaryAfterStart != null && overlapsFinalizationBoundaryAfterStart.IsClosed);
                timeCard.IsApproved = (thisWeek != null && thisWeek.IsApproved) ||
                                      (overlapsFinalizationBoundaryAfterStart != null && overlapsFinalizationBoundaryAfterStart.IsApproved);



                // The same two-period check is repeated for the following week; the next week
                // counts as available only when it is neither closed nor approved, including when
                // no period covers it.
                var nextWeekStart = timeCard.StartOfWeek.Date.AddDays(7);
                var nextWeekStop = nextWeekStart.Date.AddDays(7).AddMinutes(-1);

                var nextWeek = employeePeriods.FirstOrDefault(p => p.StartDate.Date <= nextWeekStart.Date && p.StopDate.Date >= nextWeekStart.Date);
                var nextWeekOverlapsFinalizationBoundaryAfterStart = employeePeriods.FirstOrDefault(p => p.StartDate.Date <= nextWeekStop.Date && p.StopDate.Date >= nextWeekStop.Date);

                var nextWeekIsClosed = (nextWeek != null && nextWeek.IsClosed) ||
                                    (nextWeekOverlapsFinalizationBoundaryAfterStart != null && nextWeekOverlapsFinalizationBoundaryAfterStart.IsClosed);
                var nextWeekIsApproved = (nextWeek != null && nextWeek.IsApproved) ||
                                      (nextWeekOverlapsFinalizationBoundaryAfterStart != null && nextWeekOverlapsFinalizationBoundaryAfterStart.IsApproved);

                timeCard.IsNextWeekAvailable = !nextWeekIsClosed && !nextWeekIsApproved;
            }
        }

        /// <summary>
        /// Adds a placeholder card for every employee and week start that has no card yet. The
        /// match uses exact DateTime equality on StartOfWeek, so a server card whose start differs
        /// by a time of day is not treated as a match.
        /// </summary>
        public static void GenerateMissingTimeCards(List<TimeCard> timeCards, IEnumerable<Guid> employeeIds, (DateTime StartDate, DateTime StopDate, DayOfWeek StartOfWeek) period, IDateTimeService dateTimeService)
        {
            foreach (var employeeId in employeeIds)
            {
                foreach (var week in CalculateWeeks(period.StartDate, period.StopDate))
                {
                    if (timeCards.Exists(t => t.StartOfWeek == week && t.Employee.EmployeeId == employeeId) == false)
                        timeCards.Add(new TimeCard
                        {
                            LocalId = Guid.NewGuid(),
                            StartOfWeek = week,
                            LastUpdated = dateTimeService.Now,
                            Employee = new Employee
                            {
                                EmployeeId = employeeId
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Returns week start dates beginning at start and stepping seven days at a time.
        /// </summary>
        public static IEnumerable<DateTime> CalculateWeeks(DateTime start, DateTime stop)
        {
            // The day count is divided by seven and truncated, and the loop below is inclusive, so
            // 20 days gives 2 and yields three dates (start, +7, +14). Equal dates yield one date,
            // and so does a stop up to six days before start, since the cast truncates toward
            // zero.
            var numberOfWeeks = (int)((stop - start).TotalDays / 7);

            var returnVal = new List<DateTime>();

            for (int i = 0; i <= numberOfWeeks; i++)
            {
                returnVal.Add(start.AddDays(7 * i));
            }

            return returnVal;
        }

        private static void LogException(Exception exception)
        {
            // Refit's ApiException carries the HTTP status and request URI, which are logged in
            // place of the full exception.
            if (exception is ApiException apiException)
            {
                LogHost.Default.Error($"API call failed: {(int)apiException.StatusCode} {apiException.Uri} {apiException.Message}");
            }
            else
            {
                LogHost.Default.Error(exception, "Problem in SchedulesDataProvider not related to API call itself");
            }
        }
    }
}
