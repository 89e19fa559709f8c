/*
 * Stores job clocks in a local SQLite table as JobClockRecord rows keyed by serial, and queries
 * them by serial. Set upserts a batch of clocks. Update replaces every stored clock at each
 * location that appears in the new data. The Find methods read rows back as JobClock values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Fabric.Base;
using Fabric.Model.DataObjects;
using SQLite;

namespace Fabric.Services.Data.JobClock {
	using JobClock = Fabric.Model.DataObjects.JobClock;

	public class JobClockLocalDataProvider : IJobClockLocalDataProvider {
		private const string LogTag = "JLDP";

		public ISqliteDb Db { get; }

		public JobClockLocalDataProvider(ISqliteDb db) {
			Db = db;
		}

		public void Set(IEnumerable<JobClock> jobClocks) {
			// jobClocks is enumerated twice, once here to count it and once more to store it.
			LogHost.Default.Info($"{LogTag}:InsertCount:{jobClocks.Count()}");
			InsertOrReplace(jobClocks, jobClock => {
				LogHost.Default.Debug($"{LogTag}:Insert:{jobClock}");
			});
		}

		/// <summary>
		/// Serial is the primary key, so a clock whose serial already exists replaces the stored
		/// row, and within one batch the last duplicate wins.
		/// </summary>
		private void InsertOrReplace(IEnumerable<JobClock> data, Action<JobClock> action) {
			foreach (JobClock datum in data) {
				Db.InsertOrReplace(new JobClockRecord(datum));
				action(datum);
			}
		}

		/// <summary>
		/// Only the dictionary values are used; the keys are ignored. Example: incoming clocks at
		/// locations A and B first delete all stored rows for A and B, then the incoming clocks are
		/// inserted. A clock dropped from A's list disappears, while rows for a location C that is
		/// absent from the input stay.
		/// </summary>
		public void Update(IDictionary<Guid, JobClock[]> jobClocks) {
			LogHost.Default.Info($"{LogTag}:CommitCount:{jobClocks.Count}");

			List<JobClock> activeJobClocks = jobClocks.Values.SelectMany(jka => jka).ToList();

			foreach(Guid location in activeJobClocks.Select(j => j.LocationId).Distinct().ToList()) {
				var deleted = Db.Delete<JobClockRecord>(jc => jc.LocationId == location);
				LogHost.Default.Debug($"{LogTag}:Deleted: {deleted} JobClocks for {location}");
			}

			InsertOrReplace(activeJobClocks, jobClockRecord => {
				LogHost.Default.Debug($"{LogTag}:Upsert:{jobClockRecord}");
			});
		}

		private static Func<JobClockRecord, bool> FindBySerialPrefixesPredicate(List<string> prefixes) {
			return record => prefixes.Any(r => record.Serial.StartsWith(r));
		}

		private static Expression<Func<JobClockRecord, bool>> ToExpression(string serial1, DateTime issuedOn) {
			return record => record.Serial == serial1 && record.Issued <= issuedOn;
		}

		public IEnumerable<JobClock> FindBySerialIfIssuedBefore(string serial1, DateTime issuedOn) {
			return Db.Select(ToExpression(serial1, issuedOn)).Select(jcr => jcr.Value);
		}

		/// <summary>
		/// The prefix predicate is a delegate, so it filters in memory the rows that Db.Select
		/// returns. FindBySerialIfIssuedBefore instead hands an expression to Db.Select.
		/// </summary>
		public IEnumerable<JobClock> FindBySerialPrefixes(List<string> prefixes) {
			return Db.Select<JobClockRecord>()
				.Where(FindBySerialPrefixesPredicate(prefixes))
				.Select(jcr => jcr.Value);
		}

		/// <summary>
		/// True when the serial of any stored clock begins with one of the three listed prefixes.
		/// </summary>
		public bool HasJobClockLE() {
			return FindBySerialPrefixes(new List<string> { "52", "62", "64" }).Any();
		}
	}
}
