/*
 * Calls the V4 timesheet API to read grid rows for employees over a date range, fetch one
 * timesheet, and add, edit, delete or preview approval removals. Each method runs inside
 * WithAuthorization, which hands its lambda an auth value. The lambda builds a fresh Refit client
 * on a new HttpClient whose base address is the resolved V4 URL, records an analytics event and
 * then awaits the endpoint. No client is kept between calls, so the base URL is resolved anew each
 * time. GetTimesheets is the only method that changes the response: it stamps each row with the
 * start of its week.
 */
using Fabric.Base;
using Fabric.Services.Data.Timesheet.Dto;
using Fabric.Services.Data.UserSession;
using Refit;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Fabric.Services.Data.Timesheet
{
    public class TimesheetRemoteDataProvider : BaseRemoteDataProvider, ITimesheetRemoteDataProvider
    {
        readonly IAnalyticsService _analyticsService;
        /// <summary>
        /// Read during GetTimesheets for the week start preference.
        /// </summary>
        readonly IAppPrefsService _appPrefsService;

        public TimesheetRemoteDataProvider(IApiUrlService apiUrlService, IDateTimeService dateTimeService, ISessionService sessionService, IAnalyticsService analyticsService, IAppPrefsService appPrefsService)
            : base(apiUrlService, dateTimeService, sessionService)
        {
            _analyticsService = analyticsService;
            _appPrefsService = appPrefsService;
        }

        public Task<List<TimesheetWithStartDayOfWeek>> GetTimesheets(IEnumerable<Guid> employeeGuids, DateTime startDate, DateTime stopDate, DayOfWeek? startDayOfWeek)
        {
            return WithAuthorization(async (auth) =>
            {
                var api = RestService.For<IApiServiceTimesheet>(new HttpClient(new HttpLoggingHandler(null)) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.Timesheets);

                // Dates are sent as yyyy-MM-dd, so any time of day is dropped. A DateTime at 09:30
                // on a given day is sent as just that day. Employee guids are sent as an array of
                // strings.
                var result = await api.GetGridBulk(auth, startDate.ToString("yyyy-MM-dd"), stopDate.ToString("yyyy-MM-dd"), employeeGuids.Select(x => x.ToString()).ToArray());

                foreach (var timesheet in result)
                {
                    // Each row gets the date StartOfWeek yields for its WorkDate under the app's
                    // StartDayOfWeek preference, cut down to a DateOnly.
                    timesheet.StartDayOfWeek = DateOnly.FromDateTime(timesheet.WorkDate.StartOfWeek(_appPrefsService.StartDayOfWeek));
                }

                return result.ToList();
            });
        }

        public Task<TimesheetDto> GetTimesheet(int timesheetId)
        {
            return WithAuthorization(async (auth) =>
            {
                var api = RestService.For<IApiServiceTimesheet>(new HttpClient(new HttpLoggingHandler(null)) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.Timesheet);

                return await api.GetTimesheet(auth, timesheetId);
            });
        }

        public Task<TimeRecordStatusDto> DeleteTimesheetRecord(int timesheetId)
        {
            return WithAuthorization(async (auth) =>
            {
                var api = RestService.For<IApiServiceTimesheet>(new HttpClient(new HttpLoggingHandler(null)) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.TimesheetsDelete);

                // The deletion is stamped with the device's current local time and offset.
                return await api.DeleteTimesheetRecord(auth, timesheetId, DateTimeOffset.Now);
            });
        }

        public Task<IEnumerable<TimeRecordStatusDto>> AddTimesheet(TimesheetDto timesheet)
        {
            return WithAuthorization(async (auth) =>
            {
                var api = RestService.For<IApiServiceTimesheet>(new HttpClient(new HttpLoggingHandler(null)) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.TimesheetsAdd);

                // One entry can cover several dates and employees, so this returns a collection of
                // statuses rather than one.
                return await api.AddTimeSheet(auth, timesheet);
            });
        }

        public Task<TimeRecordStatusDto> EditTimesheet(int timesheetId, TimesheetDto timesheet)
        {
            return WithAuthorization(async (auth) =>
            {
                var api = RestService.For<IApiServiceTimesheet>(new HttpClient(new HttpLoggingHandler(null)) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.TimesheetEdit);

                return await api.EditTimesheet(auth, timesheetId, timesheet);
            });
        }

        public Task<List<EmployeeModelApiV4Dto>> PreviewApprovalRemovals(TimesheetDto timesheet)
        {
            return WithAuthorization(async (auth) =>
            {
                var api = RestService.For<IApiServiceTimesheet>(new HttpClient(new HttpLoggingHandler(null)) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });

                // Logged under the same analytics value as EditTimesheet.
                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.TimesheetEdit);

                // Returns the employee list the server gives for this entry; nothing in this
                // method stores the entry.
                return await api.PreviewApprovalRemovals(auth, timesheet);
            });
        }
    }
}
