/*
 * Defines the two checks callers use to learn whether the server has finished processing time card
 * or timesheet changes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Services.Data.Timesheet.Dto;

namespace Fabric.Services.Data.Policy
{
    public interface IPolicyRemoteDataProvider
    {
        Task<bool> HasTimeCardsProcessed(Guid employeeId, DateTime startDate, DateTime endDate, Guid rowKey);
        Task<bool> HasTimesheetsProcessed(List<TimeRecordStatusDto> statuses);
    }
}
