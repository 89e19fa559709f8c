/*
 * Defines the on-device schedule store: cleared per employee, read per employee and week, and
 * added to.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.Schedule
{
	public interface IScheduleLocalDataProvider
	{
		void Remove(Guid employeeId);
		IList<Model.DataObjects.Schedule> Get(Guid employeeId, DateTime startOfWeek);
		void Add(Model.DataObjects.Schedule schedule);
	}
}
