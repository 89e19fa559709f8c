/*
 * Carries an employee's guid, name parts, number, suffix and display name as read from JSON by
 * Newtonsoft. Each property maps to an explicit camel-case name, and the class has no logic or
 * validation.
 */
using System;
using Newtonsoft.Json;

namespace Fabric.Services.Data.TimeRecord.Dto;

public class EmployeeDisplayInfoDto
{
    [JsonProperty("employeeGuid")]
    public Guid EmployeeGuid { get; set; }
    
    [JsonProperty("firstName")]
    public string FirstName { get; set; }

    [JsonProperty("lastName")]
    public string LastName { get; set; }

    [JsonProperty("middleName")]
    public string MiddleName { get; set; }
    
    [JsonProperty("employeeNumber")]
    public string EmployeeNumber { get; set; }

    [JsonProperty("employeeSuffix")]
    public string EmployeeSuffix { get; set; }

    [JsonProperty("displayName")]
    public string DisplayName { get; set; }
}
