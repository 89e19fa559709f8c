/*
 * Local job clock session store. Add and Set write sessions, Get reads them, Remove takes a
 * predicate over stored records, and RemoveSynced takes a cut-off time.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.JobClock
{
    public interface IJobClockSessionLocalDataProvider
    {
        void SetSent();
        IList<Session> Get();
        void Add(Session session);
        void Remove(Expression<Func<JobClockSessionRecord, bool>> predicate);
        bool Set(IEnumerable<Session> sessions);
        void RemoveSynced(DateTime priorTo);
    }
}
