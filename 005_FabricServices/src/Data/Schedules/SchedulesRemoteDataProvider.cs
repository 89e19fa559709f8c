/*
 * Fetches schedule events and attachment links from the v4 REST API through a Refit client, and
 * turns the returned DTOs into EmployeeSchedule models. Each API call runs inside
 * WithAuthorization, whose auth value is sent as the Authorization header. Each call builds a
 * fresh HttpClient with a logging handler and records an analytics event before awaiting the API.
 * Event results pass through the Map overloads: events are grouped per employee, nested tasks,
 * attachments and addresses are converted, blank strings become null, and every requested employee
 * gets a schedule even when the API returned nothing for them.
 */
using Fabric.Model.DataObjects;
using Newtonsoft.Json;
using Refit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Fabric.Services.Data.Schedules;

public class SchedulesRemoteDataProvider : BaseRemoteDataProvider, ISchedulesRemoteDataProvider
{
    private readonly IAnalyticsService _analyticsService;

    public SchedulesRemoteDataProvider(IApiUrlService apiUrlService, IDateTimeService dateTimeService,
        Data.UserSession.ISessionService sessionService, IAnalyticsService analyticsService) : base(apiUrlService, dateTimeService, sessionService)
    {
        _analyticsService = analyticsService;
    }

    /// <summary>
    /// Dates are sent in the sortable "s" pattern, yyyy-MM-ddTHH:mm:ss, with no offset. The
    /// employee ids go out as the POST body and are also passed to Map, so the result covers each
    /// requested id.
    /// </summary>
    public Task<IEnumerable<EmployeeSchedule>> Get(List<Guid> employeeIds, DateTime startDate, DateTime stopDate)
    {
        return WithAuthorization(async auth =>
        {
            // The relative routes declared on IApiServiceSchedules resolve against this
            // BaseAddress.
            var apiService = RestService.For<IApiServiceSchedules>(new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });
            // The analytics event is recorded before the request is awaited, so it is logged even
            // when the API call then throws.
            _analyticsService.Custom(AnalyticsService.Feature.Schedules, AnalyticsService.Property.APICall, AnalyticsService.Value.ScheduleEvents);

            return Map(await apiService.Get(auth, startDate.ToString("s"), stopDate.ToString("s"), employeeIds.ToArray()), employeeIds);
        });
    }

    /// <summary>
    /// Looks up one attachment and returns only the url from the response. The fileName field is
    /// ignored.
    /// </summary>
    public Task<string> GetUrlForAttachment(long attachmentId)
    {
        return WithAuthorization(async auth =>
        {
            var apiService = RestService.For<IApiServiceSchedules>(new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });
            _analyticsService.Custom(AnalyticsService.Feature.Schedules, AnalyticsService.Property.APICall, AnalyticsService.Value.ScheduleEventAttachments);

            var fileResponse =  await apiService.GetUrlForAttachment(auth, attachmentId);
            return fileResponse.url;
        });
    }

    /// <summary>
    /// Works like Get but posts to the bylocations route with the same id array. It logs the same
    /// analytics value and maps the result identically, including empty schedules for requested ids
    /// that are absent from the response.
    /// </summary>
    public Task<IEnumerable<EmployeeSchedule>> GetByLocations(List<Guid> employeeIds, DateTime startDate, DateTime stopDate)
    {
        return WithAuthorization(async auth =>
        {
            var apiService = RestService.For<IApiServiceSchedules>(new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });
            _analyticsService.Custom(AnalyticsService.Feature.Schedules, AnalyticsService.Property.APICall, AnalyticsService.Value.ScheduleEvents);

            return Map(await apiService.GetByLocations(auth, startDate.ToString("s"), stopDate.ToString("s"), employeeIds.ToArray()), employeeIds);
        });
    }

    /// <summary>
    /// This call does not use WithAuthorization or the API base address, so blobUrl must be an
    /// absolute URL. The whole response body is read into memory.
    /// </summary>
    public async Task<byte[]> DownloadAttachment(string blobUrl)
    {
        var http = new HttpClient(new HttpLoggingHandler());
        var response = await http.GetAsync(blobUrl);

        return await response.Content.ReadAsByteArrayAsync();
    }

    /// <summary>
    /// Groups events by employeeGuid, so each employee yields one EmployeeSchedule, then appends an
    /// empty schedule for each requested id that has none. Example: ids A, B and C are requested
    /// and the API returns two events for A and one for D. The result is A (2 events) and D (1
    /// event) in first-seen order, followed by B and C (empty). D is kept even though it was not
    /// requested. An id listed twice in the request gets only one schedule.
    /// </summary>
    private static IEnumerable<EmployeeSchedule> Map(IEnumerable<ScheduleEventDto> dtos, List<Guid> requestedEmployeeIds)
    {
        var schedules = new List<EmployeeSchedule>();
        
        // group all schedule events by employeeGuid and map to EmployeeSchedule models
        foreach (var employeeGrouping in dtos.GroupBy(d => d.employeeGuid).ToList())
            schedules.Add(new EmployeeSchedule
            {
                EmployeeId = employeeGrouping.Key,
                LastRefresh = DateTime.Now,
                ScheduleEvents = employeeGrouping.Select(dto =>
                {
                    // Whitespace-only titles, notes and recurrence rules become null, and a null
                    // translations object also yields null. LocationAndCostCode is null only when
                    // both ids are null; otherwise it is built even if the names are blank.
                    // Missing exclusion, task and attachment lists become empty lists.
                    var scheduleEvent = new ScheduleEvent
                    {
                        Id = dto.id,
                        EmployeeId = dto.employeeGuid,
                        Start = dto.start,
                        Stop = dto.end,
                        TitleEnglish = string.IsNullOrWhiteSpace(dto.titleTranslations?.english) ? null : dto.titleTranslations?.english,
                        TitleSpanish = string.IsNullOrWhiteSpace(dto.titleTranslations?.spanish) ? null : dto.titleTranslations?.spanish,
                        TitleFrench = string.IsNullOrWhiteSpace(dto.titleTranslations?.french) ? null : dto.titleTranslations?.french,
                        NotesEnglish = string.IsNullOrWhiteSpace(dto.notesTranslations?.english) ? null : dto.notesTranslations?.english,
                        NotesSpanish = string.IsNullOrWhiteSpace(dto.notesTranslations?.spanish)? null : dto.notesTranslations?.spanish,
                        NotesFrench = string.IsNullOrWhiteSpace(dto.notesTranslations?.french)? null : dto.notesTranslations?.french,
                        RecurrenceRule = string.IsNullOrWhiteSpace(dto.recurrenceRule)? null : dto.recurrenceRule,
                        LocationAndCostCode = dto.locationGuid == null && dto.costCodeGuid == null ? null : new ScheduleLocationAndCostCode()
                        {
                            CostCodeName = string.IsNullOrWhiteSpace(dto.costCodeDisplayName) ? null : dto.costCodeDisplayName,
                            LocationName = string.IsNullOrWhiteSpace(dto.locationDisplayName)? null : dto.locationDisplayName,
                            LocationAddress = Map(dto.locationAddressInfo),
                            LocationId = dto.locationGuid,
                            CostCodeId = dto.costCodeGuid,
                        },
                        RecurrenceExclusions = dto.recurrenceExclusions ?? new List<DateTime>(),
                        Tasks = dto.tasks == null ? new List<ScheduleTask>() : dto.tasks.Select(t => Map(t)).ToList(),
                        Attachments = dto.attachments == null ? new List<ScheduleAttachment>() : dto.attachments.Select(a => Map(a)).ToList()
                    };
                    return scheduleEvent;
                }).ToList()
            });

        // ensure all requested employee IDs have a corresponding schedule, even if it's empty
        foreach (var employeeId in requestedEmployeeIds)
        {
            // The check compares by id, so an employee who already got a schedule from the
            // grouping is not added twice.
            if (!schedules.Any(s => s.EmployeeId == employeeId))
            {
                // LastRefresh uses local DateTime.Now, the same clock used for the grouped
                // schedules above.
                schedules.Add(new EmployeeSchedule
                {
                    EmployeeId = employeeId,
                    LastRefresh = DateTime.Now,
                    ScheduleEvents = new List<ScheduleEvent>()
                });
            }
        }

        return schedules;
    }

    /// <summary>
    /// Applies the event's rules to a task: blank names become null, and the location and cost code
    /// block is created unless both ids are null.
    /// </summary>
    private static ScheduleTask Map(TaskDto dto)
    {
        return new ScheduleTask()
        {
            Id = dto.id,
            NameEnglish = string.IsNullOrWhiteSpace(dto.nameTranslations.english) ? null : dto.nameTranslations.english,
            NameSpanish = string.IsNullOrWhiteSpace(dto.nameTranslations.spanish) ? null : dto.nameTranslations.spanish,
            NameFrench = string.IsNullOrWhiteSpace(dto.nameTranslations.french)? null : dto.nameTranslations.french,
            LocationAndCostCode = dto.locationGuid == null && dto.costCodeGuid == null ? null : new ScheduleLocationAndCostCode()
            {
                CostCodeName = string.IsNullOrWhiteSpace(dto.costCodeDisplayName) ? null : dto.costCodeDisplayName,
                LocationName = string.IsNullOrWhiteSpace(dto.locationDisplayName) ? null : dto.locationDisplayName,
                LocationAddress = Map(dto.locationAddressInfo),
                LocationId = dto.locationGuid,
                CostCodeId = dto.costCodeGuid,
            },
        };
    }

    /// <summary>
    /// Copies the attachment fields as they are, without turning blank values into null.
    /// schedulerEventId is not carried over.
    /// </summary>
    private static ScheduleAttachment Map(AttachmentDto dto)
    {
        return new ScheduleAttachment()
        {
            Id = dto.schedulerEventAttachmentId,
            FileName = dto.fileName,
            BlobUrl = dto.blobUrl,
            FileSizeInBytes = dto.fileSizeInBytes
        };
    }

    /// <summary>
    /// Accepts null, and then every field is null. An address object is still returned, so
    /// LocationAddress is set whenever its LocationAndCostCode exists.
    /// </summary>
    private static ScheduleAddress Map(AddressDto? dto)
    {
        return new ScheduleAddress()
        {
            Street1 = string.IsNullOrWhiteSpace(dto?.address1) ? null : dto?.address1,
            Street2 = string.IsNullOrWhiteSpace(dto?.address2) ? null : dto?.address2,
            City = string.IsNullOrWhiteSpace(dto?.city) ? null : dto?.city,
            State = string.IsNullOrWhiteSpace(dto?.state) ? null : dto?.state,
            ZipCode = string.IsNullOrWhiteSpace(dto?.zip) ? null : dto?.zip
        };
    }

    /// <summary>
    /// One event as returned by the schedulerevents routes. Map copies start and end into Start and
    /// Stop.
    /// </summary>
    public class ScheduleEventDto
    {
        public long id { get; set; }
        public Guid employeeGuid { get; set; }
        public DateTime start { get; set; }
        public DateTime end { get; set; }
        public TranslationsDto titleTranslations { get; set; }
        public TranslationsDto notesTranslations { get; set; }
        public string locationDisplayName { get; set; }
        public string costCodeDisplayName { get; set; }
        public AddressDto locationAddressInfo { get; set; }
        public Guid? locationGuid { get; set; }
        public Guid? costCodeGuid { get; set; }
        public string recurrenceRule { get; set; }
        public List<DateTime> recurrenceExclusions { get; set; }
        public List<TaskDto> tasks { get; set; }
        public List<AttachmentDto> attachments { get; set; }
    }

    public class AddressDto
    {
        public string? address1 { get; set; }
        public string? address2 { get; set; }
        public string? city { get; set; }
        public string? state { get; set; }
        public string? zip { get; set; }
    }

    public class TranslationsDto
    {
        public string? english { get; set; }
        public string? spanish { get; set; }
        public string? french { get; set; }
    }

    public class TaskDto
    {
        public long id { get; set; }
        public TranslationsDto nameTranslations { get; set; }
        public string? locationDisplayName { get; set; }
        public string? costCodeDisplayName { get; set; }
        public AddressDto locationAddressInfo { get; set; }
        public Guid? locationGuid { get; set; }
        public Guid? costCodeGuid { get; set; }
    }

    public class AttachmentDto
    {
        /// <summary>
        /// Becomes ScheduleAttachment.Id. This id is the one GetUrlForAttachment takes.
        /// </summary>
        public long schedulerEventAttachmentId { get; set; }
        public long schedulerEventId { get; set; }
        public string blobUrl { get; set; }
        public string fileName { get; set; }
        public long fileSizeInBytes { get; set; }
    }

    /// <summary>
    /// Response of the attachment lookup. Only url is read, by GetUrlForAttachment.
    /// </summary>
    public class FileDto
    {
        public string url { get; set; }
        public string fileName { get; set; }
    }
    
    /// <summary>
    /// Refit generates the implementation from these attributes. Parameters with no attribute and
    /// no route placeholder, such as startDate and endDate, are sent as query parameters.
    /// </summary>
    internal interface IApiServiceSchedules
    {
        /// <summary>
        /// Posts the employee id array as the JSON body and returns that employee's events in the
        /// date window.
        /// </summary>
        [Post("/api/v4/schedulerevents/byemployees")]
        Task<IEnumerable<ScheduleEventDto>> Get([Header("Authorization")] string authorization, string startDate, string endDate, [Body] Guid[] request);

        [Post("/api/v4/schedulerevents/bylocations")]
        Task<IEnumerable<ScheduleEventDto>> GetByLocations([Header("Authorization")] string authorization, string startDate, string endDate, [Body] Guid[] request);

        /// <summary>
        /// The id fills the {id} placeholder in the route.
        /// </summary>
        [Get("/api/v4/schedulereventattachments/{id}")]
        Task<FileDto> GetUrlForAttachment([Header("Authorization")] string authorization, long id);
    }
}
