/*
 * Builds schedule requests. The service keeps the remote provider, local provider and async
 * updater it was constructed with, and hands all three, together with the caller's employees and
 * dates, to each ScheduleRequest it creates.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.Schedule
{
    public class ScheduleDataService : IScheduleDataService
    {
        private readonly IScheduleRemoteDataProvider _remoteProvider;
        private readonly IScheduleLocalDataProvider _localDataProvider;
        private readonly IAsyncUpdate _asyncUpdate;

        public ScheduleDataService(IScheduleRemoteDataProvider remoteDataProvider, IScheduleLocalDataProvider localDataProvider, 
            IAsyncUpdate asyncUpdate)
        {
            _remoteProvider = remoteDataProvider;
            _localDataProvider = localDataProvider;
            _asyncUpdate = asyncUpdate;
        }

        /// <summary>
        /// Each call returns a new ScheduleRequest, and every request shares the same three
        /// provider instances held by this service.
        /// </summary>
        public IRequest<Model.DataObjects.Schedule> Request(IEnumerable<Model.DataObjects.EmployeeV2> employees, DateTime fromDate, DateTime toDate, DateTime startOfWeek)
        {
            return new ScheduleRequest(employees, fromDate, toDate, startOfWeek, _localDataProvider, _remoteProvider, _asyncUpdate);
        }
    }
}
