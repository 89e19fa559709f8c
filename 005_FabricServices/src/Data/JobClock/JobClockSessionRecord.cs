/*
 * Table row for one Session, keyed by its Id, with IsSent and Timestamp exposed as columns for the
 * sent and cleanup queries. Each getter reads Value through Value?. and passes the nullable result
 * to UnNull. The setters are empty, so the columns follow Value.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Fabric.Base;
using Fabric.Model.DataObjects;
using Session = Fabric.Model.DataObjects.Session;
using SQLite;

namespace Fabric.Services.Data.JobClock
{
    public class JobClockSessionRecord : JsonRecord<Session>
    {

        public JobClockSessionRecord()
        {
        }

        public JobClockSessionRecord(Session timeCard) : base(timeCard)
        {

        }

        [PrimaryKey, NotNull]
        public Guid Id
        {
            get => UnNull(Value?.Id);
            set { }
        }

        [NotNull]
        public bool IsSent
        {
            get => UnNull(Value?.IsSent);
            set { }
        }

        [NotNull]
        public DateTime Timestamp
        {
            get => UnNull(Value?.Timestamp);
            set { }
        }
    }
}
