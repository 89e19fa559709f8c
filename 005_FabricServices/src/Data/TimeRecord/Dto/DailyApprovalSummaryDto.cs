using System;
using Newtonsoft.Json;

namespace Fabric.Services.Data.TimeRecord.Dto;

    /// <summary>
    /// A model that represents whether approvals have been applied to a work date by an employee
    /// </summary>
public class DailyApprovalSummaryDto
{
    /// <summary>
    /// Identifies which employee these work-date approval flags belong to.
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
    /// The pay period containing WorkDate, letting daily approvals be grouped by period.
    /// </summary>
    [JsonProperty("payPeriodId")]
    public long PayPeriodId { get; set; }
    
    /// <summary>
    /// The single day these approval flags cover.
    /// </summary>
    [JsonProperty("workDate")]
    public DateTime WorkDate { get; set; }
    
    /// <summary>
    /// Not serialized; HasSignature is excluded, so a signature with no sign-off or approval leaves
    /// this false.
    /// </summary>
    [JsonIgnore]
    public bool HasAnyApproval => HasSignOff || HasSupervisorApproval || HasEmployeeApproval;
}
