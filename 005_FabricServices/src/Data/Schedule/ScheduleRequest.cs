/*
 * Serves schedules in two passes. First comes whatever the local store holds for each employee's
 * week, then fresh schedules from the server, which are written into the store. Execute does the
 * local read synchronously before returning and queues the server fetch through the async updater.
 * It returns a BooleanDisposable that the queued work checks before each callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.Schedule
{
    /// <summary>
    /// Hands out the cached schedules first, then fetches the current ones, caches them and hands
    /// them out too. Nothing is handed out once the request is disposed.
    /// </summary>
    public class ScheduleRequest : IRequest<Model.DataObjects.Schedule>
    {
        private readonly IEnumerable<EmployeeV2> _employees;
        private readonly DateTime _fromDate;
        private readonly DateTime _toDate;
        private readonly DateTime _startOfWeek;
        private readonly IScheduleLocalDataProvider _localDataProvider;
        private readonly IScheduleRemoteDataProvider _remoteDataProvider;
        private readonly IAsyncUpdate _asyncUpdate;

        public ScheduleRequest(IEnumerable<EmployeeV2> employees, DateTime fromDate, DateTime toDate, DateTime startOfWeek,
            IScheduleLocalDataProvider localDataProvider, IScheduleRemoteDataProvider remoteDataProvider, IAsyncUpdate asyncUpdate)
        {
            // Copied to a list so the local read and the server fetch both see the same employees.
            _employees = employees.ToList();
            _fromDate = fromDate;
            _toDate = toDate;
            _startOfWeek = startOfWeek;
            _localDataProvider = localDataProvider;
            _remoteDataProvider = remoteDataProvider;
            _asyncUpdate = asyncUpdate;
        }

        public IDisposable Execute(Action<IEnumerable<Model.DataObjects.Schedule>> onNext, Action<Exception> onError, Action onCompleted)
        {
            var disposable = new BooleanDisposable();

            // onNext fires before Execute returns only when at least one employee has a stored
            // schedule; an empty cache sends nothing until the fetch completes.
            var cached = _employees.SelectMany(e => _localDataProvider.Get(e.Id, _startOfWeek)).ToList();
            if (cached.Any())
            {
                onNext(cached);
            }

            _asyncUpdate.Update(async () =>
            {
                try
                {
                    var schedules = (await _remoteDataProvider.Get(_employees, _fromDate, _toDate, _startOfWeek)).ToList();
                    foreach (var schedule in schedules)
                    {
                        // Remove is given only the employee id, so that employee's stored entries
                        // are cleared before the new schedule is added.
                        _localDataProvider.Remove(schedule.Employee.Id);
                        _localDataProvider.Add(schedule);
                    }

                    // The store is updated even after disposal; only the callbacks are suppressed.
                    if (!disposable.IsDisposed)
                    {
                        onNext(schedules);
                        onCompleted();
                    }
                }
                catch (Exception ex)
                {
                    // Failures from the fetch or the store both land here and reach onError unless
                    // disposed. Employees replaced before a store failure stay replaced.
                    if (!disposable.IsDisposed)
                    {
                        onError(ex);
                    }
                }
            });

            return disposable;
        }
    }
}
