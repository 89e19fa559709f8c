/*
 * Polls a remote policy data provider until it reports that time cards or timesheets have been
 * processed, or until a timeout from app preferences runs out. Each public method creates a
 * cancellation source that fires after TimeCardPolicyCheckTimeOut seconds and awaits the matching
 * private polling loop. When the loop ends, the method returns true unless that timeout has fired.
 * The loops swallow every exception from the provider and retry after a 3-second pause.
 */
using Fabric.Services.Data.Policy;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Fabric.Services;
using Fabric.Services.Data.Timesheet.Dto;

namespace Fabric.ViewModels
{
    public static class PolicyWaiter
    {
        public static async Task<bool> WaitForTimeCards(Guid employeeId, DateTime startDate, Guid rowKey, IPolicyRemoteDataProvider dataProvider, IAppPrefsService appPrefsService)
        {
            var cancellationToken = new CancellationTokenSource();
            // The value is read as seconds, so a setting of 30 cancels the source 30 seconds from
            // here.
            cancellationToken.CancelAfter(TimeSpan.FromSeconds(appPrefsService.TimeCardPolicyCheckTimeOut));
            await CheckForPoliciesTimeCard(employeeId, startDate, rowKey, cancellationToken.Token, dataProvider);

            // The result comes from the source and not from the loop, so a check that succeeds
            // just after the deadline still returns false.
            if (cancellationToken.IsCancellationRequested)
                return false;

            return true;
        }

        public static async Task<bool> WaitForTimesheets(IAppPrefsService appPrefsService, IPolicyRemoteDataProvider dataProvider, List<TimeRecordStatusDto> statuses)
        {
            var cancellationToken = new CancellationTokenSource();
            cancellationToken.CancelAfter(TimeSpan.FromSeconds(appPrefsService.TimeCardPolicyCheckTimeOut));
            await CheckForPoliciesTimesheet(cancellationToken.Token, dataProvider, statuses);

            if (cancellationToken.IsCancellationRequested)
                return false;

            return true;
        }

        private static async Task CheckForPoliciesTimeCard(Guid employeeId, DateTime workDate, Guid policyRowKey, CancellationToken cancelationToken, IPolicyRemoteDataProvider dataProvider)
        {
            var isCompleted = false;

            while (!isCompleted && !cancelationToken.IsCancellationRequested)
            {
                try
                {
                    // workDate is passed as both the start and the end of the range, so only that
                    // single day is checked.
                    isCompleted = await dataProvider.HasTimeCardsProcessed(employeeId, workDate, workDate, policyRowKey);
                }
                catch
                {
                    // ignored it will retry right after
                }

                // The delay does not take the token, so the whole wait can overrun the timeout by
                // up to about 3 seconds plus the length of one provider call.
                if (!isCompleted)
                    await Task.Delay(TimeSpan.FromSeconds(3));
            }
        }

        /// <summary>
        /// Works like the time card loop, but asks about the given statuses in one call.
        /// </summary>
        private static async Task CheckForPoliciesTimesheet(CancellationToken cancelationToken, IPolicyRemoteDataProvider dataProvider, List<TimeRecordStatusDto> statuses)
        {
            var isCompleted = false;

            while (!isCompleted && !cancelationToken.IsCancellationRequested)
            {
                try
                {
                    isCompleted = await dataProvider.HasTimesheetsProcessed(statuses);
                }
                catch
                {
                    // ignored it will retry right after
                }

                if (!isCompleted)
                    await Task.Delay(TimeSpan.FromSeconds(3));
            }
        }
    }
}
