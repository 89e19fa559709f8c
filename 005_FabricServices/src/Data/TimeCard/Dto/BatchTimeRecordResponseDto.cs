/*
 * Reply to a batch submit; callers read only rowKey, and Clone is shallow.
 */
using System;

namespace Fabric.Services.Data.TimeCard.Dto
{
    public class BatchTimeRecordResponseDto : ICloneable
    {
        public Guid rowKey { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
