/*
 * Keytab set store. It reads all sets or one employee's, and adds one. Set and Update take
 * string-keyed dictionaries, and the timestamp Get returns a string map.
 */
using System;
using System.Collections.Generic;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.Keytab
{
    public interface IKeytabLocalDataProvider
    {
        IList<KeytabSet> Get();
        KeytabSet Get(Guid employeeGuid);
        void Add(KeytabSet keytabSet);
        void Set(Dictionary<string, KeytabSet> keytabSets);
        void Update(Dictionary<string, KeytabSet> keytabSets);
        Dictionary<string, string> Get(DateTime timestamp);
    }
}
