/*
 * Defines sending a full punch change set, and a shortcut that deletes a time record's start and
 * stop punches.
 */
using System;
using System.Threading.Tasks;
using Fabric.Services.Data.Punch.Dto;

namespace Fabric.Services.Data.Punch
{
    public interface IPunchRemoteDataProvider
    {
        Task<PunchResponseDto> SendPunchChanges(PunchChangeSet changeSet);
        Task<PunchResponseDto> DeletePunches(Guid employeeId, Guid? startPunchId, DateTime startDate, DateTime endDate, Guid? stopPunchId);
    }
}
