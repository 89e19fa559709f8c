/*
 * Stores keytab sets in a local SQLite table, one row per employee, and builds a lookup from
 * keytab serial to employee name. Set and Update both upsert every dictionary value through Add
 * and differ only in what they log. The dictionary keys are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric.Base;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.Keytab
{
    public class KeytabLocalDataProvider : IKeytabLocalDataProvider
    {
        public ISqliteDb Db { get; set; }

        public KeytabLocalDataProvider(ISqliteDb db)
        {
            Db = db;
        }

        public IList<KeytabSet> Get()
        {
            return Db.Select<KeytabSetRecord>().Select(p1 => p1.Value).ToList();
        }

        /// <summary>
        /// Loads every row and filters in memory. Returns the first set for the employee, or null
        /// when there is none.
        /// </summary>
        public KeytabSet Get(Guid employeeGuid)
        {
            return Db.Select<KeytabSetRecord>()
                .Where(p => p.Value.EmployeeId == employeeGuid)
                .Select(p => p.Value).FirstOrDefault();
        }

        public void Add(KeytabSet keytabSet)
        {
            Db.InsertOrReplace(new KeytabSetRecord(keytabSet));
        }

        public void Set(Dictionary<string, KeytabSet> keytabSets)
        {
            InsertOrUpdate(keytabSets, set => LogHost.Default.Debug($"KLDP:Insert:{set}"));
            LogHost.Default.Info($"KLDP:Insert:{keytabSets.Count}");
        }

        public void Update(Dictionary<string, KeytabSet> keytabSets)
        {
            InsertOrUpdate(keytabSets, set => LogHost.Default.Debug($"KLDP:Upsert:{set.EmployeeId},{set.EmployeeName},{set.Keytabs.Count}"));
            LogHost.Default.Info($"KLDP:Update:{keytabSets.Count}");
        }

        /// <summary>
        /// Rows are keyed by EmployeeId, so when two entries belong to the same employee only the
        /// later one stays stored.
        /// </summary>
        private void InsertOrUpdate(Dictionary<string, KeytabSet> keytabSets, Action<KeytabSet> logAction)
        {
            foreach (var (_, value) in keytabSets)
            {
                Add(value);
                logAction(value);
            }
        }

        /// <summary>
        /// A keytab is included only when it was issued at or before timestamp. With timestamp
        /// 10:00, a keytab issued at 09:00 is mapped and one issued at 11:00 is skipped. A serial
        /// found in several sets keeps the name from the last set read.
        /// </summary>
        public Dictionary<string, string> Get(DateTime timestamp)
        {
            IList<KeytabSet> keytabSets = Get();
            Dictionary<string, string> planet = new Dictionary<string, string>();

            foreach (KeytabSet keytabSet in keytabSets)
            {
                IEnumerable<Model.DataObjects.Keytab> enumerable = keytabSet.Keytabs.Where(x => timestamp >= x.Issued);

                foreach (Model.DataObjects.Keytab keytab in enumerable)
                {
                    planet[keytab.Serial] = keytabSet.EmployeeName;
                }
            }

            return planet;
        }
    }
}
