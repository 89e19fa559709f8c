/*
 * Buffers job clock records grouped by location and writes them to the local job clock store in
 * one Commit call. Locations stay keyed by their raw id string until Commit turns them into a
 * Guid-keyed map of arrays; parse failures are logged and the affected record is skipped.
 */
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.JobClock;
using System;
using System.Collections.Generic;

namespace Mobile.Sync
{
    public class JobClocksSynchronizer
    {
        private readonly IJobClockLocalDataProvider _jobClockLocalDataProvider;
        /// <summary>
        /// Keyed by the caller's string, so ids that differ only in letter case form separate sets.
        /// </summary>
        private readonly Dictionary<string, JobClockSet> _jobClockSets;

        public JobClocksSynchronizer()
        {
            _jobClockLocalDataProvider = Ioc.Container.GetService<IJobClockLocalDataProvider>();
            _jobClockSets = new Dictionary<string, JobClockSet>();
        }

        public void AddLocation(string locationId)
        {
            try
            {
                if (!_jobClockSets.ContainsKey(locationId))
                {
                    // An unparseable id throws here, before Add, so no entry is created for it.
                    _jobClockSets.Add(locationId, new JobClockSet { LocationId = Guid.Parse(locationId), JobClocks = new List<JobClock>() });
                }
            }
            catch (Exception exception)
            {
                LogHost.Default.Error(exception, "DASV:" + exception.Message);
            }
        }

        public void AddJobClock(string jobClockSerial, string issued, string locationId, string locationName)
        {
            try
            {
                // If the location id failed to parse, the lookup below throws KeyNotFoundException
                // and the clock is dropped; if only issued fails to parse, the location set stays,
                // possibly empty.
                AddLocation(locationId);
                _jobClockSets[locationId].JobClocks.Add(new JobClock {
                    LocationId = Guid.Parse(locationId),
                    LocationName = locationName,
                    Serial = jobClockSerial, 
                    Issued = DateTime.Parse(issued)
                });
            }
            catch (Exception exception)
            {
                LogHost.Default.Error(exception, "DASV:" + exception.Message);
            }
        }

        public void Commit()
        {
            try
            {
                Dictionary<Guid, JobClock[]> jobClocks = new Dictionary<Guid, JobClock[]>();
                foreach (JobClockSet jobClockSet in _jobClockSets.Values)
                {
                    // Indexer assignment: two sets whose ids parse to the same Guid do not throw,
                    // and the later one replaces the earlier; locations with no clocks are sent as
                    // empty arrays.
                    jobClocks[jobClockSet.LocationId] = jobClockSet.JobClocks.ToArray();
                }
                // The buffer is not cleared, so a second Commit resends the same data.
                _jobClockLocalDataProvider.Update(jobClocks);
            }
            catch (Exception exception)
            {
                LogHost.Default.Error(exception, "DASV:" + exception.Message);
            }
        }

        private class JobClockSet
        {
            public Guid LocationId { get; set; }
            public List<JobClock> JobClocks { get; set; }
        }
    }
}
