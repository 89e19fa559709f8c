/*
 * A schedule location's Guid, number, name and LocationAddress.
 */
using System;

namespace Fabric.Model.DataObjects;

public class ScheduleLocation
{
    public Guid Id { get; set; }
    public string Number { get; set; }
    public string Name { get; set; }
    public LocationAddress Address { get; set; }
}
