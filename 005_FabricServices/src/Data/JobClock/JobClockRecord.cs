/*
 * Table row for one JobClock, keyed by Serial, with Issued and LocationId as queryable columns.
 * Each getter reads from Value and each setter is empty, so the columns always mirror the wrapped
 * clock.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Fabric.Base;
using Fabric.Model.DataObjects;
using SQLite;

namespace Fabric.Services.Data.JobClock {
	public class JobClockRecord : JsonRecord<Model.DataObjects.JobClock> {
		public JobClockRecord() { }

		public JobClockRecord(Model.DataObjects.JobClock jobClock) : base(jobClock) { }

		[PrimaryKey, NotNull]
		public string Serial {
			get => Value.Serial;
			set {}
		}

		[NotNull]
		public DateTime Issued {
			get => Value.Issued;
			set {}
		}

		[NotNull]
		public Guid LocationId {
			get => Value.LocationId;
			set {}
		}
	}
}
