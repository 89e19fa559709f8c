/*
 * Gives the app the session for the employee currently set in app preferences, rebuilding it only
 * when that employee changes. Every read of CurrentSession or HasCurrentSession goes through
 * GetCurrentSession, which reads the company, install and employee ids from preferences. A Session
 * holds an in-memory Cache that lasts only as long as that session object. It also holds a
 * PersistentCache that forwards each read and write to the local data provider under the
 * employee's guid.
 */
using System;
using System.Collections.Generic;
using Fabric.Services.Data.UserSession;

namespace Fabric.Services.Data.UserSession
{
    public class SessionService : ISessionService
    {
        private readonly IUserSessionLocalDataProvider _dataProvider;
        private readonly IAppPrefsService _appPrefsService;

        ISession _currentSession;
        public ISession CurrentSession => GetCurrentSession();
        /// <summary>
        /// Not a plain field check: it builds a session when an employee is set and none exists
        /// yet.
        /// </summary>
        public bool HasCurrentSession => CurrentSession != null;

        public SessionService(IUserSessionLocalDataProvider dataProvider, IAppPrefsService appPrefsService)
        {
            _dataProvider = dataProvider;
            _appPrefsService = appPrefsService;
        }

        private ISession GetCurrentSession()
        {
            var companyId = _appPrefsService.CloudServiceCompanyId;
            var installId = _appPrefsService.InstallId;
            var employeeId = _appPrefsService.EmployeeGuid;

            // An empty employee guid yields null, though the stored session is left in the field.
            if (employeeId.Equals(Guid.Empty) == false)
            {
                // A change of company or install id alone does not rebuild the session. For
                // example, switching from employee A to B and back to A drops A's in-memory Cache.
                // Persistent values written for A are read back, because they are keyed by A's
                // guid.
                if (_currentSession is null || !employeeId.Equals(_currentSession.EmployeeId))
                {
                    _currentSession = new Session(_dataProvider, companyId, installId, employeeId);
                }
                return _currentSession;
            }

            return null;
        }

        /// <summary>
        /// Although this is a struct, it is boxed once stored in the ISession field. Cache is a
        /// reference type, so every caller reading the same CurrentSession shares one dictionary.
        /// </summary>
        public struct Session : ISession
        {
            public Guid EmployeeId { get; }
            public Guid CompanyId { get; }
            public string InstallId { get; }
            public Dictionary<string, object> Cache { get; }
            public IPersistentCache PersistentCache { get; }

            public Session(IUserSessionLocalDataProvider dataProvider, Guid companyId, string installId, Guid employeeId)
            {
                EmployeeId = employeeId;
                CompanyId = companyId;
                InstallId = installId;
                Cache = new Dictionary<string, object>();
                PersistentCache = new PersistentCache(dataProvider, employeeId);
            }
        }

        class PersistentCache : IPersistentCache
        {
            protected IUserSessionLocalDataProvider _dataProvider;
            /// <summary>
            /// Each call passes this guid as the user id, so one cache instance only ever reaches
            /// one employee's keys.
            /// </summary>
            readonly Guid _employeeId;

            public PersistentCache(IUserSessionLocalDataProvider dataProvider, Guid employeeId)
            {
                _dataProvider = dataProvider;
                _employeeId = employeeId;
            }

            public DateTime? GetDateTime(string key) => _dataProvider.GetDateTime(_employeeId, key);
            public IEnumerable<Guid> GetGuids(string key) => _dataProvider.GetGuids(_employeeId, key);
            public string GetString(string key) => _dataProvider.GetString(_employeeId, key);

            public long? GetLong(string key) => _dataProvider.GetLong(_employeeId, key);

            public bool? GetBool(string key) => _dataProvider.GetBool(_employeeId, key);

            public Guid? GetGuid(string key) => _dataProvider.GetGuid(_employeeId, key);

            public void Put(string key, string value) => _dataProvider.Put(_employeeId, key, value);

            public void Put(string key, long value) => _dataProvider.Put(_employeeId, key, value);

            public void Put(string key, bool value) => _dataProvider.Put(_employeeId, key, value);

            public void Put(string key, DateTime value) => _dataProvider.Put(_employeeId, key, value);
            public void Put(string key, IEnumerable<Guid> value) => _dataProvider.Put(_employeeId, key, value);

            public void Put(string key, Guid value) => _dataProvider.Put(_employeeId, key, value);
        }
    }
}
