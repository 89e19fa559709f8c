/*
 * Local job clock store. Set and Update write clocks, with Update taking arrays keyed by Guid.
 * Lookups go by serial and issue date, or by serial prefixes.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.JobClock {
	using JobClock = Fabric.Model.DataObjects.JobClock;

	public interface IJobClockLocalDataProvider {
		void Set(IEnumerable<JobClock> jobClocks);
		void Update(IDictionary<Guid, JobClock[]> jobClocks);
		IEnumerable<JobClock> FindBySerialIfIssuedBefore(string serial1, DateTime issuedOn);
		IEnumerable<JobClock> FindBySerialPrefixes(List<string> prefixes);
		bool HasJobClockLE();
	}
}
