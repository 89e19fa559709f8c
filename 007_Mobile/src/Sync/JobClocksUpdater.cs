/*
 * Collects a flat list of job clocks and hands it to the local job clock store's Set method on
 * Commit, with no grouping by location.
 */
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.JobClock;
using System;
using System.Collections.Generic;

namespace Mobile.Sync
{
    public class JobClocksUpdater
    {
        private readonly IJobClockLocalDataProvider _jobClockLocalDataProvider;
        private readonly List<JobClock> _jobClocks;

        public JobClocksUpdater()
        {
            _jobClockLocalDataProvider = Ioc.Container.GetService<IJobClockLocalDataProvider>();
            _jobClocks = new List<JobClock>();
        }

        public void Add(string jobClockSerial, string issued, string locationId, string locationName)
        {
            try
            {
                // If Guid.Parse or DateTime.Parse fails, it throws before the list changes, so
                // only that clock is skipped and logged.
                _jobClocks.Add(new JobClock {
                    Serial = jobClockSerial,
                    LocationId = Guid.Parse(locationId),
                    LocationName = locationName,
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
                // Passes the buffer list itself; it is not cleared, so later Adds extend the same
                // list and a second Commit sends everything again.
                _jobClockLocalDataProvider.Set(_jobClocks);
            }
            catch (Exception exception)
            {
                LogHost.Default.Error(exception, "DASV:" + exception.Message);
            }
        }
    }
}
