/*
 * Fetches employee schedules for a date range, refreshing a local cache from remote sources when
 * the device has connectivity and always answering from that cache. When online, remote schedules
 * are fetched, time-off requests for the same employees and range are appended to the matching
 * schedules, the cache rows for the requested employees are replaced, and cached attachment files
 * that the new schedules do not reference are deleted. When offline, whatever the local provider
 * already holds is returned. Any exception is logged, with status code and URI for Refit API
 * errors, and rethrown.
 */
using System.Linq;
using System.Threading.Tasks;
using Fabric.Services.Data.TimeOff;
using Refit;

namespace Fabric.Services.Data.Schedules
{
    using System;
    using System.Collections.Generic;
    using Model.DataObjects;
    using System.IO;

    public class SchedulesDataProvider : ISchedulesDataProvider
    {
        private readonly IConnectivityService _connectivityService;
        private readonly ISchedulesRemoteDataProvider _remoteDataProvider;
        private readonly ISchedulesLocalDataProvider _localDataProvider;
        private readonly IFileSystemService _fileSystemService;
        private readonly ITimeOffRemoteDataProvider _timeOffRemoteDataProvider;

        public SchedulesDataProvider(IConnectivityService connectivityService, ISchedulesLocalDataProvider localDataProvider, ISchedulesRemoteDataProvider remoteDataProvider, IFileSystemService fileSystemService, ITimeOffRemoteDataProvider timeOffRemoteDataProvider)
        {
            _connectivityService = connectivityService;
            _remoteDataProvider = remoteDataProvider;
            _localDataProvider = localDataProvider;
            _fileSystemService = fileSystemService;
            _timeOffRemoteDataProvider = timeOffRemoteDataProvider;
        }

        /// <summary>
        /// The result is always read back from the local provider, even right after a refresh, so
        /// callers get the cached copies rather than the list built here. If either remote call
        /// throws, the cache is left untouched, because removals only start after both fetches have
        /// succeeded.
        /// </summary>
        public async Task<IList<EmployeeSchedule>> Request(List<Guid> employeeIds, DateTime fromDate, DateTime toDate)
        {
            try
            {
                //  
                //  Attempt to get schedules from remote host if we have connectivity.
                //  
                if (_connectivityService.HasConnectivity)
                {
                    //  
                    //  Query the schedules from remote source.
                    //  
                    var employeeSchedules =
                        (await _remoteDataProvider.Get(employeeIds, fromDate, toDate)).ToList();
                    
                    // Time-off requests arrive shaped as EmployeeSchedule objects, which lets
                    // MergeSchedulesAndTimeOffs add their events directly to the schedules.
                    var requestedTimeOffs = (await _timeOffRemoteDataProvider.GetRequestsForScheduler(fromDate, toDate, employeeIds)).ToList();

                    if (requestedTimeOffs.Any())
                    {
                        MergeSchedulesAndTimeOffs(requestedTimeOffs, employeeSchedules);
                    }
                    //  
                    //  Push the schedules into the cache layer.
                    //  
                    employeeIds.ForEach(_localDataProvider.Remove);
                    // Adding runs only after every requested id has been cleared, so an employee
                    // missing from the remote result ends up with no cached schedule instead of a
                    // stale one.
                    employeeSchedules.ForEach(_localDataProvider.Add);

                    // Pruning checks cache files against this result only, so an attachment file
                    // belonging to an employee outside employeeIds is deleted as well.
                    DeleteCachedAttachments(employeeSchedules);
                }

                //  
                //  Query locally for schedules.
                //  
                return employeeIds.SelectMany(i => _localDataProvider.Get(i)).ToArray();
            }
            catch (Exception e)
            {
                // The bare throw after logging keeps the original stack trace for the caller.
                LogException(e);
                throw;
            }
        }

        /// <summary>
        /// Attachment files are expected to be named ScheduleAttachment.&lt;employee
        /// guid&gt;.&lt;attachment id&gt;, split on dots. A name with the prefix but no parseable
        /// Guid at index 1 or long at index 2 makes Guid.Parse or long.Parse throw, and that
        /// exception reaches Request's catch. Files to delete are collected first and deleted after
        /// enumeration finishes, so the cache listing is not changed while it is being walked.
        /// </summary>
        private void DeleteCachedAttachments(List<EmployeeSchedule> employeeSchedules)
        {
            var attachmentsToDelete = new List<string>();

            //Get a list of all attachments
            foreach (var file in _fileSystemService.EnumerateCacheFiles())
            {
                var name = Path.GetFileName(file);
                if (name.StartsWith("ScheduleAttachment")) //Filter out other cache files
                {
                    var splitName = name.Split('.');
                    var employeeId = Guid.Parse(splitName[1]);
                    var attachmentId = long.Parse(splitName[2]);

                    //Delete them if they aren't in the retrieved schedule list
                    bool found = false;
                    foreach (var newEmployeeSchedule in employeeSchedules)
                    {
                        // The where clause keeps only attachments in a schedule of the file's
                        // employee whose id matches the file; any hit marks the file as still
                        // referenced.
                        foreach (var attachment in from scheduleEvent in newEmployeeSchedule.ScheduleEvents from attachment in scheduleEvent.Attachments where newEmployeeSchedule.EmployeeId == employeeId && attachment.Id == attachmentId select attachment)
                        {
                            found = true;
                        }
                    }

                    if (!found)
                    {
                        attachmentsToDelete.Add(file);
                    }
                }
            }
            foreach (var attachmentToDelete in attachmentsToDelete)
            {
                _fileSystemService.Delete(attachmentToDelete);
            }
        }

        /// <summary>
        /// A Refit ApiException is logged as one line of status code, URI and message. Any other
        /// exception is logged with the exception object itself.
        /// </summary>
        private void LogException(Exception exception)
        {
            if (exception is ApiException apiException)
            {
                Base.LogHost.Default.Error($"API call failed: {(int)apiException.StatusCode} {apiException.Uri} {apiException.Message}");
            }
            else
            {
                // If the problem isn't an api exception, log it as is.
                Base.LogHost.Default.Error(exception, "Problem in SchedulesDataProvider not related to API call itself");
            }
        }

        /// <summary>
        /// Each time-off entry's events are appended to the first remote schedule with the same
        /// employee id, changing that schedule in place before it is cached. Time off for an
        /// employee who has no remote schedule is dropped.
        /// </summary>
        private void MergeSchedulesAndTimeOffs(List<EmployeeSchedule> timeoffs, List<EmployeeSchedule> schedules)
        {
            foreach (var item in timeoffs)
            {
                var x = schedules.FirstOrDefault(x => x.EmployeeId == item.EmployeeId);
                if(x != null)
                {
                    x.ScheduleEvents.AddRange(item.ScheduleEvents);
                }
            }
        }
    }
}
