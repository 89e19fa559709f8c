using System;

namespace Fabric.Services.Data.Punch.Dto
{
    /// <summary>
    /// The key of the policy run that the punch change started.
    /// </summary>
    public class PunchResponseDto
    {
        public Guid policyRowKey { get; set; }
    }
}
