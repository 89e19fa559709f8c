/*
 * Defines three server reads over the same employees and date range: the raw summary, the summary
 * turned into time cards, and pay period approval summaries.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Services.Data.PayPeriod.Dto;
using Fabric.Services.Data.TimeRecord.Dto;

namespace Fabric.Services.Data.TimeRecord
{
    public interface ITimeRecordRemoteDataProvider
    {
        Task<TimeRecordSummaryReturnDto> Get(List<Guid> employeeGuids, DateTime startDate, DateTime endDate);
        Task<List<Model.DataObjects.TimeCard>> GetForTimeCards(List<Guid> employeeGuids, DateTime startDate, DateTime endDate);
        Task<List<PayPeriodAndApprovalsSummaryDto>> GetPayPeriodAndApprovalSummaries(List<Guid> employeeGuids, DateTime startDate, DateTime endDate);
    }
}
