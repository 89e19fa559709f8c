/*
 * Keeps job-clock sessions in a local SQLite table keyed by session Id and tracks which of them
 * have been sent. SetSent marks every unsent row as sent. RemoveSynced later deletes sent rows
 * older than a cutoff, so that call never removes unsent sessions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.JobClock
{
    public class JobClockSessionLocalDataProvider : IJobClockSessionLocalDataProvider
    {
        public ISqliteDb Db { get; set; }

        public JobClockSessionLocalDataProvider(ISqliteDb db)
        {
            Db = db;
        }

        public void SetSent()
        {
            IEnumerable<JobClockSessionRecord> jobClockSessionRecords = Db.Select<JobClockSessionRecord>(x => x.IsSent == false);
            foreach (JobClockSessionRecord jobClockSessionRecord in jobClockSessionRecords)
            {
                // IsSent is changed on Value, not on the record. The record's IsSent column reads
                // from Value, so the row that is saved again stores true.
                jobClockSessionRecord.Value.IsSent = true;
                Db.InsertOrReplace(jobClockSessionRecord);
            }
        }

        public IList<Session> Get()
        {
            return Db.Select<JobClockSessionRecord>().Select(r => r.Value).ToList();
        }

        public void Add(Session session)
        {
            Db.InsertOrReplace(new JobClockSessionRecord(session));
        }

        public void Remove(Expression<Func<JobClockSessionRecord, bool>> predicate)
        {
            Db.Delete(predicate);
        }

        public bool Set(IEnumerable<Session> sessions)
        {
            foreach (var session in sessions)
            {
                Db.InsertOrReplace(new JobClockSessionRecord(session));
            }

            // Returns true whenever the loop completes; if the store throws, the exception
            // propagates instead.
            return true;
        }

        public void RemoveSynced(DateTime priorTo)
        {
            Db.Delete<JobClockSessionRecord>(x =>
                x.IsSent == true && x.Timestamp < priorTo);
        }
    }
}
