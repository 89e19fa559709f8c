/*
 * Public approval contract that works with domain types: callers pass Guids, ints and dates, and
 * get back PayPeriodApprovalSummary lists, PayPeriodSummary, ChangeApproval or plain success flags
 * instead of DTOs or HTTP responses. Its method names match the routes in IApiServiceApproval,
 * including a separate legacy group.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Model;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.Approval
{
    public interface IApprovalRemoteDataProvider
    {
        /// <summary>
        /// Unlike the matching API call, this takes the pay period id as an int and the employees
        /// as Guids. It also takes the period's closed flag, a current-or-previous offset as an
        /// int, and the period's start and stop dates.
        /// </summary>
        Task<List<PayPeriodApprovalSummary>> PayPeriodTimeCardSummary(int payPeriodId,
                                                                      List<System.Guid> employeeGuids,
                                                                      bool isPayPeriodClosed,
                                                                      int currentOrPrevious,
                                                                      System.DateTime startDate,
                                                                      System.DateTime stopDate);

        /// <summary>
        /// The daily variant takes only the closed flag besides the id and the employees, with no
        /// offset or dates.
        /// </summary>
        Task<List<PayPeriodApprovalSummary>> DailyTimeCardSummary(int payPeriodId,
                                                                  List<System.Guid> employeeGuids,
                                                                  bool isPayPeriodClosed);

        /// <summary>
        /// payPeriodId is a long here but an int elsewhere in this interface. Both change methods
        /// take DailyApprovalType, not ApprovalType, and report the result only as a bool.
        /// </summary>
        Task<bool> ChangePayPeriodApproval(System.Guid employeeId,
                                           long payPeriodId,
                                           bool isApproving,
                                           int deviceType,
                                           string signature,
                                           DailyApprovalType approvalType);

        /// <summary>
        /// Identifies the day by a date instead of by a pay period id.
        /// </summary>
        Task<bool> ChangeDailyApproval(System.Guid employeeId,
                                       System.DateTime date,
                                       bool isApproving,
                                       int deviceType,
                                       string signature,
                                       DailyApprovalType approvalType);

        Task<bool> IsPeriodApproved(System.Guid employeeId,
                                    int payPeriodId);

        #region legacy
        Task<PayPeriodSummary> LegacyCurrentSummary(System.Guid employeeId);
        Task<PayPeriodSummary> LegacyPreviousSummary(System.Guid employeeId);

        /// <summary>
        /// Takes the offset as the ApprovalPayPeriod enum, where LegacyCurrentSummary and
        /// LegacyPreviousSummary take only the employee.
        /// </summary>
        Task<PayPeriodSummary> LegacyPayPeriodTimeCardSummary(System.Guid employeeId, ApprovalPayPeriod payPeriod);

        /// <summary>
        /// Takes the older ApprovalType, deviceType as a string and a MIME type for the signature,
        /// and returns a ChangeApproval object instead of a bool.
        /// </summary>
        Task<ChangeApproval> LegacyChangePayPeriodApproval(System.Guid employeeId, ApprovalPayPeriod payPeriod, bool approve, string deviceType, string signature, string mimetype, ApprovalType approvalType);
        #endregion
    }
}
