/*
 * Lists and creates employees through the V3 API for the current session's company. Get and Create
 * each run inside the inherited WithAuthorization wrapper. Each builds a new logging HttpClient
 * and a Refit IApiServiceEmployee client, reads the company and employee ids from the session,
 * logs an analytics event and makes one request. Create relies on the static FormatDate helper to
 * turn date text into the yyyy-MM-dd form placed on the payload.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using Refit;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.UserSession;
using System.Linq;
using Fabric.Services.Data.Employee.Dto;

namespace Fabric.Services.Data.Employee
{
    public class EmployeeRemoteDataProvider : BaseRemoteDataProvider, IEmployeeRemoteDataProvider
    {
        private readonly IAnalyticsService _analyticsService;

        public EmployeeRemoteDataProvider(
            IApiUrlService apiUrlService,
            IDateTimeService dateTimeService, 
            ISessionService sessionService,
            IAnalyticsService analyticsService)
            : base(apiUrlService, dateTimeService, sessionService)
        {
            _analyticsService = analyticsService;
        }

        public Task<IEnumerable<EmployeeV2>> Get()
        {
            return WithAuthorization<IEnumerable<EmployeeV2>>(async (auth) =>
            {
                var httpClient = new HttpClient(new HttpLoggingHandler())
                {
                    BaseAddress = _apiUrlService.ResolveV3ApiUrl()
                };

                var apiService = RestService.For<IApiServiceEmployee>(httpClient);
                var companyId = _session.CompanyId;
                var employeeId = _session.EmployeeId;

                _analyticsService.Custom(
                    AnalyticsService.Feature.App,
                    AnalyticsService.Property.APICall,
                    AnalyticsService.Value.GetEmployee);

                // The fixed arguments 1000 and "Active" are passed to the API as they stand, after
                // the session's company and employee ids.
                var response = await apiService.Get(auth, companyId, employeeId, 1000, "Active");

                // Only Id and the four name parts are copied into each EmployeeV2. The projection
                // is deferred and runs when the caller enumerates it.
                return response.Select(dto => new EmployeeV2
                {
                    Id = dto.id,
                    FirstName = dto.firstName,
                    MiddleName = dto.middleName,
                    LastName = dto.lastName,
                    Suffix = dto.suffix
                });
            });
        }

        public Task<bool> Create(EmployeeDetail request)
        {
            return WithAuthorization<bool>(async (auth) =>
            {
                var httpClient = new HttpClient(new HttpLoggingHandler())
                {
                    BaseAddress = _apiUrlService.ResolveV3ApiUrl()
                };

                var apiService = RestService.For<IApiServiceEmployee>(httpClient);
                var companyId = _session.CompanyId;
                var employeeId = _session.EmployeeId;

                _analyticsService.Custom(
                    AnalyticsService.Feature.App,
                    AnalyticsService.Property.APICall,
                    AnalyticsService.Value.PostEmployee);

                // Only exactly empty strings become null here: null stays null, and whitespace
                // such as " " is sent unchanged. Dates go through FormatDate instead, and
                // PhotoData is sent as imageUrl.
                var dto = new CreateEmployeeDto
                {
                    id = request.Id,
                    firstName = request.FirstName == string.Empty ? null : request.FirstName,
                    middleName = request.MiddleName == string.Empty ? null : request.MiddleName,
                    lastName = request.LastName == string.Empty ? null : request.LastName,
                    suffix = request.Suffix == string.Empty ? null : request.Suffix,
                    employeeNumber = request.EmployeeNumber == string.Empty ? null : request.EmployeeNumber,
                    notes = request.Notes == string.Empty ? null : request.Notes,
                    pin = request.Pin == string.Empty ? null : request.Pin,
                    hireDate = FormatDate(request.HireDate),
                    dob = FormatDate(request.Dob),
                    languageId = request.LanguageId,
                    homePhone = request.HomePhone == string.Empty ? null : request.HomePhone,
                    mobilePhone = request.MobilePhone == string.Empty ? null : request.MobilePhone,
                    email = request.Email == string.Empty ? null : request.Email,
                    address1 = request.Address1 == string.Empty ? null : request.Address1,
                    address2 = request.Address2 == string.Empty ? null : request.Address2,
                    city = request.City == string.Empty ? null : request.City,
                    state = request.State == string.Empty ? null : request.State,
                    zip = request.Zip == string.Empty ? null : request.Zip,
                    isActive = request.IsActive,
                    imageUrl = request.PhotoData == string.Empty ? null : request.PhotoData
                };

                // Unlike CostCodeRemoteDataProvider.Create, any exception from Post is caught
                // here, its message is written to the console and false is returned. True means
                // only that the call completed without throwing.
                try
                {
                    await apiService.Post(auth, companyId, employeeId, dto);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    return false;
                }

                return true;
            });
        }

        /// <summary>
        /// Parses with the current culture and reformats as year-month-day. For example, under
        /// en-US "3/14/2020 9:00" gives "2020-03-14", while null, empty or unparsable text gives
        /// null. It is used for both HireDate and Dob.
        /// </summary>
        static string FormatDate(string hireDate)
        {
            if (DateTime.TryParse(hireDate, out DateTime dateTime))
            {
                return dateTime.ToString("yyyy-MM-dd");
            }
            return null;
        }
    }
}
