/*
 * Groups keytabs by employee id and hands the whole string-keyed map to the local keytab store's
 * Set method on Commit.
 */
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.Keytab;
using System;
using System.Collections.Generic;

namespace Mobile.Sync
{
    public class KeytabSetUpdater
    {
        private readonly IKeytabLocalDataProvider _keytabLocalDataProvider;

        private readonly Dictionary<string, KeytabSet> _keytabSets;

        public KeytabSetUpdater()
        {
            _keytabLocalDataProvider = Ioc.Container.GetService<IKeytabLocalDataProvider>();
            _keytabSets = new Dictionary<string, KeytabSet>();
        }

        public void Add(string keytabSerial, string issued, string employeeId, string employeeName)
        {
            try
            {
                if (!_keytabSets.ContainsKey(employeeId))
                {
                    // The employee name is taken from the first call for each id, and names passed
                    // later for that id are ignored; an unparseable id throws before the set
                    // exists.
                    _keytabSets.Add(employeeId, new KeytabSet { EmployeeId = Guid.Parse(employeeId), EmployeeName = employeeName, Keytabs = new List<Keytab>() });
                }
                // If DateTime.Parse fails here, the newly created set stays in place with no
                // keytab, so an employee can be stored with an empty list.
                _keytabSets[employeeId].Keytabs.Add(new Keytab { Serial = keytabSerial, Issued = DateTime.Parse(issued) });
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
                _keytabLocalDataProvider.Set(_keytabSets);
            }
            catch (Exception exception)
            {
                LogHost.Default.Error(exception, "DASV:" + exception.Message);
            }
        }
    }
}
