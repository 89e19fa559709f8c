/*
 * Refit routes for pay periods. The v3 list takes start and end dates as query strings. The v4
 * route returns the pay period that holds the date given in the path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Services.Data.PayPeriod.Dto;
using Refit;

namespace Fabric.Services.Data.PayPeriod
{
    internal interface IApiServicePayPeriod
    {
        /// <summary>
        /// Dates travel as strings, so the caller chooses their format.
        /// </summary>
        [Get("/v3/companies/{companyId}/users/{userId}/payPeriods/list")]
        Task<IEnumerable<PayPeriodResponseDto>> Get([Header("Authorization")] string auth, Guid companyId, Guid userId, string startDate, string endDate);

        /// <summary>
        /// The pay period that holds the date.
        /// </summary>
        [Get("/api/v4/PayPeriods/{targetDate}")]
        Task<PayPeriodModelDto> Get([Header("Authorization")] string auth, string targetDate);
    }
}
