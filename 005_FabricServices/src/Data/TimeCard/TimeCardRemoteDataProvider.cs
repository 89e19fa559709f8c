/*
 * Reads and writes time cards through Refit against the V3 API address and maps the replies into
 * TimeCard model objects. Cached reads arrive already split into weeks and pass through ConvertDto
 * and ToTimeCard. Live reads return flat records, which are grouped into weekly cards or wrapped
 * ungrouped. Writes put a single record into a BatchTimeRecordDto, post it with Submit and return
 * the reply's rowKey. Each public call runs inside WithAuthorization, builds its own HttpClient
 * and logs one analytics event before the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Base;
using Fabric.Services.Data.Shared.Dto;
using Fabric.Services.Data.TimeCard.Dto;
using Fabric.Services.Utils;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.Shared;
using Refit;
using Microsoft.AppCenter.Analytics;

using Newtonsoft.Json;

namespace Fabric.Services.Data.TimeCard
{
    public class TimeCardRemoteDataProvider : BaseRemoteDataProvider, ITimeCardRemoteDataProvider
    {
        /// <summary>
        /// Receives one custom APICall event before each remote request this provider makes.
        /// </summary>
        private readonly IAnalyticsService _analyticsService;

        public TimeCardRemoteDataProvider(IApiUrlService apiUrlService, IDateTimeService dateTimeService, UserSession.ISessionService sessionService, IAnalyticsService analyticsService)
            : base(apiUrlService, dateTimeService, sessionService)
        {
            _analyticsService = analyticsService;
        }

        /// <summary>
        /// Fetches cards the service has already split into weeks and converts them eagerly;
        /// startDayOfWeek goes to the server and is not used for local grouping.
        /// </summary>
        public Task<IEnumerable<Model.DataObjects.TimeCard>> GetCachedTimeCards(Guid employeeId, DateTime startDate, DateTime stopDate, DayOfWeek startDayOfWeek)
        {
            return WithAuthorization(async (auth) =>
            {
                var service = RestService.For<IApiServiceTimeCard>(new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV3ApiUrl() });

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.ExistingTimeCard);
                // The "s" format sends local sortable timestamps with no offset, in the pattern
                // yyyy-MM-ddTHH:mm:ss.
                var response = await service.GetCached(auth, _session.CompanyId, employeeId, employeeId, startDate.ToString("s"), stopDate.ToString("s"), startDayOfWeek);
                return ConvertDto(response);
            });
        }

        /// <summary>
        /// Fetches flat records for the range. When a start day is given they are grouped into
        /// weekly cards; otherwise the ungrouped ConvertDto wraps them.
        /// </summary>
        public Task<IEnumerable<Model.DataObjects.TimeCard>> GetLiveTimeCards(Guid employeeId, DateTime startDate, DateTime stopDate, DayOfWeek? startDayOfWeek)
        {
            return WithAuthorization(async (auth) =>
            {
                // The remote method returns time records, which are wrapped into new TimeCard objects
                var service = RestService.For<IApiServiceTimeCard>(new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV3ApiUrl() });

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.NewTimeRecord);

                // Live reads send date-only values, so the time of day on startDate and stopDate
                // is dropped.
                var response = await service.GetLive(auth, _session.CompanyId, employeeId, employeeId, startDate.ToString("yyyy-MM-dd"), stopDate.ToString("yyyy-MM-dd"));
                
                if (startDayOfWeek != null)
                {
                    return ConvertDto(response, startDayOfWeek.Value);
                }

                return ConvertDto(response);
            });
        }

        /// <summary>
        /// Builds the equipment list for a batch item by copying only each equipment id and tagging
        /// it with the record id; a null list gives an empty list, never null.
        /// </summary>
        static List<TimeRecordEquipmentDto> EquipmentToDto(IList<TimeRecordEquipment> equipments, Guid timeRecordId)
        {
            List<TimeRecordEquipmentDto> result = new List<TimeRecordEquipmentDto>();

            if (equipments != null)
            {
                foreach (Model.DataObjects.TimeRecordEquipment equipment in equipments )
                {
                    result.Add(new TimeRecordEquipmentDto() { equipmentId = equipment.EquipmentId, timeRecordId = timeRecordId });
                }
            }

            return result;
        }

        /// <summary>
        /// Sends the record as the only update in a batch and returns the reply's row key.
        /// TimeRecordId, StartTime and StopTime must have values, or the .Value reads throw
        /// InvalidOperationException before any request is sent.
        /// </summary>
        public Task<Guid> UpdateTimeRecord(Guid employeeId, Model.DataObjects.TimeRecord timeRecord)
        {
            return WithAuthorization(async (auth) =>
            {
                var service = RestService.For<IApiServiceTimeCard>(new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV3ApiUrl() });

                // The model record has one cost code and one location, so the same values fill
                // both the start and stop fields.
                BatchTimeRecordItemDto item = new BatchTimeRecordItemDto
                {
                    id = timeRecord.TimeRecordId.Value,
                    employeeId = employeeId,
                    comments = timeRecord.Comments,
                    startCostCodeId = timeRecord.CostCodeId,
                    startDate = timeRecord.StartTime,
                    startLocationId = timeRecord.LocationId,
                    stopCostCodeId = timeRecord.CostCodeId,
                    stopDate = timeRecord.StopTime,
                    stopLocationId = timeRecord.LocationId,
                    type = timeRecord.Type.ToString(),
                    timeRecordEquipment = EquipmentToDto(timeRecord.Equipments, timeRecord.TimeRecordId.Value)
                };

                // The batch range is the date part of the record's start and stop; creates and
                // deletes stay empty from their initializers.
                var dto = new BatchTimeRecordDto
                {
                    employeeId = employeeId,
                    startDate = timeRecord.StartTime.Value.ToString("yyyy-MM-dd"),
                    endDate = timeRecord.StopTime.Value.ToString("yyyy-MM-dd"),
                    updates = new List<BatchTimeRecordItemDto> { item }
                };

                string json = JsonConvert.SerializeObject(dto);

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.PutTimeRecord);
                var result = await service.Submit(auth, _session.CompanyId, _session.EmployeeId, employeeId, dto);

                return result.rowKey;
            });
        }

        /// <summary>
        /// Sends one delete in a batch whose item carries only the record id; as with updates, the
        /// id, start and stop must have values.
        /// </summary>
        public Task<Guid> DeleteTimeRecord(Guid employeeId, Model.DataObjects.TimeRecord timeRecord)
        {
            return WithAuthorization(async (auth) =>
            {
                var service = RestService.For<IApiServiceTimeCard>(new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV3ApiUrl() });

                BatchTimeRecordItemDto item = new BatchTimeRecordItemDto
                {
                    id = timeRecord.TimeRecordId.Value,
                };

                var dto = new BatchTimeRecordDto
                {
                    employeeId = employeeId,
                    startDate = timeRecord.StartTime.Value.ToString("yyyy-MM-dd"),
                    endDate = timeRecord.StopTime.Value.ToString("yyyy-MM-dd"),
                    deletes = new List<BatchTimeRecordItemDto> { item }
                };

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.PutTimeRecord);
                var result = await service.Submit(auth, _session.CompanyId, _session.EmployeeId, _session.EmployeeId, dto);

                return result.rowKey;

            });
        }

        /// <summary>
        /// Eager conversion of a cached reply into one card per week, in the order the service
        /// returned the weeks.
        /// </summary>
        public static IEnumerable<Model.DataObjects.TimeCard> ConvertDto(TimeCardResponseDto response)
        {
            return response.results.Select(week => ToTimeCard(response, week)).ToArray();
        }

        /// <summary>
        /// Groups live records by the week start of each workDate, with startDayOfWeek as the first
        /// day. For example, two records in one week and one in the next give two cards holding two
        /// records and one record. Every card takes its employee from the first record. The result
        /// is lazy, so each enumeration regroups and issues new LocalId values; empty input yields
        /// no cards and never reaches First.
        /// </summary>
        public static IEnumerable<Model.DataObjects.TimeCard> ConvertDto(IEnumerable<TimeRecordDto> response, DayOfWeek startDayOfWeek)
        {
            //response FROM IApiServiceTimeCard

            return response
                .GroupBy(x => x.workDate.StartOfWeek(startDayOfWeek))
                .Select(i => new Model.DataObjects.TimeCard
                {
                    LocalId = Guid.NewGuid(),
                    Employee = new Model.DataObjects.Employee { EmployeeId = response.First().employeeId },
                    StartOfWeek = i.Key,
                    LastUpdated = DateTime.Now,
                    TimeRecords = i.Select(TimeCardDtoConversions.ToTimeRecord).ToList()
                });
        }

        /// <summary>
        /// Produces one card per element of response without grouping; like the grouped form it is
        /// lazy, and empty input yields no cards.
        /// </summary>
        public static IEnumerable<Model.DataObjects.TimeCard> ConvertDto(IEnumerable<TimeRecordDto> response)
        {
            //response FROM IApiServiceTimeCard
            return response
                .Select(i => new Model.DataObjects.TimeCard
                {
                    LocalId = Guid.NewGuid(),                                                             // Don't have session locally to get TimeCardId, generate new
                    Employee = new Model.DataObjects.Employee { EmployeeId = response.First().employeeId },
                    LastUpdated = DateTime.Now,                                                             // Record just retrieved
                    TimeRecords = response.Select(TimeCardDtoConversions.ToTimeRecord).ToList()
                    });
        }

        /// <summary>
        /// Builds one card for a week. The reply's employee header is converted on every call, the
        /// week's records become model records, and the week header's ToTimeCard combines them.
        /// </summary>
        public static Model.DataObjects.TimeCard ToTimeCard(TimeCardResponseDto response, WeekDto week)
        {
            var employee = response.info.ToEmployee();
            var timeRecords = week.records.Select(TimeCardDtoConversions.ToTimeRecord).ToList();
            return week.info.ToTimeCard(employee, timeRecords);
        }

    }
}
