/*
 * Lists pay periods between two dates, or gets the one for a target date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fabric.Services.Data.PayPeriod
{
    public interface IPayPeriodRemoteDataProvider
    {
        Task<IEnumerable<Model.DataObjects.PayPeriod>> Get(DateTime startDate, DateTime stopDate);
        Task<Model.DataObjects.PayPeriod> Get(DateTime targetDate);
    }
}
