using System;
using Newtonsoft.Json;

namespace Fabric.Services.Data.TimeRecord.Dto;

    /// <summary>
    /// A model that represents whether approvals have been applied to a pay period by an employee
    /// </summary>
public class ApprovalSummaryDto
{
    /// <summary>
    /// Identifies which employee these pay-period approval flags belong to.
    /// </summary>
    [JsonProperty("employeeGuid")]
    public Guid EmployeeGuid { get; set; }
    
    /// <summary>
    /// Has sign off been applied by the supervisor
    /// </summary>
    [JsonProperty("hasSignOff")]
    public bool HasSignOff { get; set; }
    
    /// <summary>
    /// Has the supervisor approved the employee pay period
    /// </summary>
    [JsonProperty("hasSupervisorApproval")]
    public bool HasSupervisorApproval { get; set; }
    
    /// <summary>
    /// Has the employee approved their pay period
    /// </summary>
    [JsonProperty("hasEmployeeApproval")]
    public bool HasEmployeeApproval { get; set; }

    /// <summary>
    /// Is there a signature value
    /// </summary>
    [JsonProperty("hasSignature")]
    public bool HasSignature { get; set; }
        
    /// <summary>
    /// The approval id of the signature.
    /// Only used for signature requests.
    /// </summary>
    [JsonProperty("signatureApprovalId")]
    public string SignatureApprovalId { get; set; }

    /// <summary>
    /// Matched against a time record's PayPeriodId to find the pay period these approvals apply to.
    /// </summary>
    [JsonProperty("payPeriodId")]
    public long PayPeriodId { get; set; }
    
    /// <summary>
    /// Not serialized; HasSignature is not counted, so a signature alone does not make this true.
    /// </summary>
    [JsonIgnore]
    public bool HasAnyApproval => HasSignOff || HasSupervisorApproval || HasEmployeeApproval;
}
