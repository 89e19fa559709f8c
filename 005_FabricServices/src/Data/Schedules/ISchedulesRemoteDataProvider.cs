/*
 * Defines the server reads for employee schedules, by employee or by location. It also resolves an
 * attachment id to a blob URL and downloads that blob's bytes.
 */
using Fabric.Model.DataObjects;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fabric.Services.Data.Schedules;

public interface ISchedulesRemoteDataProvider
{
    Task<IEnumerable<EmployeeSchedule>> Get(List<Guid> employeeIds, DateTime startDate, DateTime stopDate);
    Task<string> GetUrlForAttachment(long attachmentId);
    Task<IEnumerable<EmployeeSchedule>> GetByLocations(List<Guid> employeeIds, DateTime startDate, DateTime stopDate);
    Task<byte[]> DownloadAttachment(string blobUrl);
}
