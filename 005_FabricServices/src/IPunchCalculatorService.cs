/*
 * Computes the PunchChangeSet for one employee between a source and a target TimeRecord.
 */
using Fabric.Model.DataObjects;
using System;

namespace Fabric.Services
{
    public interface IPunchCalculatorService
    {
        PunchChangeSet Calculate(Guid employeeId, TimeRecord source, TimeRecord target);
    }
}
