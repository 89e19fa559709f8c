/*
 * Registers and removes a device token with the V3 API. Update and Delete each run inside the
 * inherited WithAuthorization wrapper. Each builds a new logging HttpClient and a Refit
 * IApiServiceDeviceToken client, reads the company and employee ids from the session, logs an
 * analytics event and sends one request. Both return true once the request completes; a failure
 * surfaces as an exception rather than as false.
 */
using System;
using Fabric.Model.DataObjects;
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using Fabric.Services.Data.DeviceToken.Dto;
using Fabric.Services.Data.UserSession;

namespace Fabric.Services.Data.DeviceToken
{
    public class DeviceTokenRemoteDataProvider : BaseRemoteDataProvider, IDeviceTokenRemoteDataProvider
    {
        private readonly IAnalyticsService _analyticsService;

        public DeviceTokenRemoteDataProvider(
            IApiUrlService apiUrlService,
            IDateTimeService dateTimeService, 
            ISessionService sessionService,
            IAnalyticsService analyticsService)
            : base(apiUrlService, dateTimeService, sessionService)
        {
            _analyticsService = analyticsService;
        }

        public Task<bool> Update(Guid employeeId, Fabric.Model.DataObjects.DeviceToken model)
        {
            return WithAuthorization<bool>(async (auth) =>
            {
                var httpClient = new HttpClient(new HttpLoggingHandler())
                {
                    BaseAddress = _apiUrlService.ResolveV3ApiUrl()
                };

                var apiService = RestService.For<IApiServiceDeviceToken>(httpClient);
                var companyId = _session.CompanyId;
                // This is named apart from the employeeId parameter because both ids are passed to
                // UpdateToken, the session's id before the parameter.
                var sessionEmployeeId = _session.EmployeeId;
                // Device.Id is taken from the session's InstallId, not from the model. The other
                // fields are copied from the model as they stand.
                var dto = new UpdateTokenDto
                {
                    Provider = model.Provider,
                    Token = model.Token,
                    PreviousToken = model.PreviousToken,
                    ApplicationId = model.ApplicationId,
                    ApplicationVersion = model.ApplicationVersion,
                    Device = new DeviceModel
                    {
                        Name = model.DeviceName,
                        Model = model.DeviceModel,
                        Id = _session.InstallId,
                        LastSeenDate = model.LastSeenDate,
                        OSVersion = model.OSVersion
                    }
                };

                _analyticsService.Custom(
                    AnalyticsService.Feature.App,
                    AnalyticsService.Property.APICall,
                    AnalyticsService.Value.UpdateDeviceToken);

                await apiService.UpdateToken(auth, companyId, sessionEmployeeId, employeeId, dto);

                return true;
            });
        }

        public Task<bool> Delete(string token)
        {
            return WithAuthorization<bool>(async (auth) =>
            {
                var httpClient = new HttpClient(new HttpLoggingHandler())
                {
                    BaseAddress = _apiUrlService.ResolveV3ApiUrl()
                };

                var apiService = RestService.For<IApiServiceDeviceToken>(httpClient);
                var companyId = _session.CompanyId;
                var employeeId = _session.EmployeeId;

                _analyticsService.Custom(
                    AnalyticsService.Feature.App,
                    AnalyticsService.Property.APICall,
                    AnalyticsService.Value.DeleteDeviceToken);

                // Delete sends the raw token string with the session's company and employee ids;
                // no model or body is built.
                await apiService.DeleteToken(auth, companyId, employeeId, token);

                return true;
            });
        }
    }
}
