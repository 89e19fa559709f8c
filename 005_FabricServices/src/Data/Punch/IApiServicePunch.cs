/*
 * Declares the V3 Refit POST that sends a punch change set for a company and user and returns the
 * policy row key.
 */
using System;
using System.Threading.Tasks;
using Fabric.Services.Data.Punch.Dto;
using Refit;

namespace Fabric.Services.Data.Punch
{
    internal interface IApiServicePunch
    {
        [Post("/v3/companies/{companyId}/users/{userId}/punch")]
        Task<PunchResponseDto> Post([Header("Authorization")] string auth, Guid companyId, Guid userId, [Body] PunchChangeSet changeSet);
    }
}
