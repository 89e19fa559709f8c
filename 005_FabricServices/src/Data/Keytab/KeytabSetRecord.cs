/*
 * Table row for one KeytabSet, keyed by the EmployeeId read from Value; the empty setter keeps
 * that column tied to Value. ToString lists the record's properties through ReportAllProperties.
 */
using System;
using Fabric.Base;
using Fabric.Model.DataObjects;
using SQLite;

namespace Fabric.Services.Data.Keytab
{
    public class KeytabSetRecord : JsonRecord<KeytabSet>
    {
        public KeytabSetRecord()
        {
        }

        public KeytabSetRecord(KeytabSet keytabSet) : base(keytabSet)
        {
        }

        [PrimaryKey, NotNull]
        public Guid EmployeeId
        {
            get => UnNull(Value?.EmployeeId);
            set { }
        }

        public override string ToString()
        {
            return this.ReportAllProperties();
        }
    }
}
