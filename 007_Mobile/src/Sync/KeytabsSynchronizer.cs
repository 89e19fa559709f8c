/*
 * Buffers keytab assignments per employee, sends them to the local keytab store's Update method on
 * Commit, and also reads committed data back from that store. The read methods query the store,
 * not the buffer, so they see only what has been written. Failures in any method are logged, and
 * reads then fall back to empty results.
 */
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.Keytab;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mobile.Sync
{
    public class KeytabsSynchronizer
    {
        private readonly IKeytabLocalDataProvider _keytabLocalDataProvider;
        private readonly Dictionary<string, KeytabSet> _keytabSets;

        public KeytabsSynchronizer()
        {
            _keytabLocalDataProvider = Ioc.Container.GetService<IKeytabLocalDataProvider>();
            _keytabSets = new Dictionary<string, KeytabSet>();
        }

        public void AddEmployee(string employeeId)
        {
            try
            {
                if (!_keytabSets.ContainsKey(employeeId))
                {
                    // Created without a name; AddKeytab fills it in.
                    _keytabSets.Add(employeeId, new KeytabSet { EmployeeId = Guid.Parse(employeeId), Keytabs = new List<Keytab>() });
                }
            }
            catch (Exception exception)
            {
                LogHost.Default.Error(exception, "DASV:" + exception.Message);
            }
        }

        public void AddKeytab(string keytabSerial, string issued, string employeeId, string employeeName, string costCodeGuid)
        {
            try
            {
                AddEmployee(employeeId);
                // Overwritten on every call, so the last name given for an employee wins.
                _keytabSets[employeeId].EmployeeName = employeeName;
                // The issue date and cost code are parsed before Add, so a bad value drops only
                // this keytab and leaves the employee's set in place, possibly empty.
                _keytabSets[employeeId].Keytabs.Add(new Keytab { Serial = keytabSerial, Issued = DateTime.Parse(issued), CostCodeGuid = Guid.Parse(costCodeGuid) });
            }
            catch (Exception exception)
            {
                LogHost.Default.Error(exception, "DASV:" + exception.Message);
            }
        }

        public void Commit()
        {
            try
            {
                _keytabLocalDataProvider.Update(_keytabSets);
            }
            catch (Exception exception)
            {
                LogHost.Default.Error(exception, "DASV:" + exception.Message);
            }
        }

        public string[] GetGuidsWithActiveAssignments()
        {
            try
            {
                var guids = new List<string>();
                // Employees with at least one keytab, as Guid strings in the default hyphenated
                // form.
                guids.AddRange(_keytabLocalDataProvider.Get().Where(x => x.Keytabs.Count > 0).Select(x => x.EmployeeId.ToString()));
                return guids.ToArray();
            }
            catch (Exception exception)
            {
                LogHost.Default.Error(exception, "DASV:" + exception.Message);
            }
            return Array.Empty<string>();
        }

        public List<Keytab> GetKeytabsForEmployee(Guid employeeId)
        {
            try
            {
                // A null result or any exception gives a new empty list; a stored set's list is
                // returned as the store provides it.
                KeytabSet keytabSet = _keytabLocalDataProvider.Get(employeeId) ;
                if (keytabSet != null)
                {
                    return keytabSet.Keytabs;
                }
            }
            catch (Exception exception)
            {
                LogHost.Default.Error(exception, "DASV:" + exception.Message);
            }
            return new List<Keytab>();
        }
    }
}
