/*
 * Defines the on-device time card store: cleared per employee, read per employee and date range,
 * looked up by record id, and added to.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.TimeCard
{
    public interface ITimeCardLocalDataProvider
    {
        void Remove(Guid employeeId);
        IList<Model.DataObjects.TimeCard> Get(Guid employeeId, DateTime from, DateTime to);
        Model.DataObjects.TimeRecord GetById(Guid timeRecordId);
        void Add(Model.DataObjects.TimeCard timeCard);
    }
}
