/*
 * Cost code shapes with lowerCamel names. CostCodeDto describes a cost code with its display and
 * policy flags. The internal CreateCostCodeDto and CostCodeLanguage form the payload that
 * CostCodeRemoteDataProvider.Create builds, which leaves languages null when no translated names
 * exist.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.CostCode.Dto
{
    public class CostCodeDto
    {
        public bool isDefault { get; set; }
        public int color { get; set; }
        public bool isActive { get; set; }
        public bool excludeFromPolicyGroup { get; set; }
        public Guid id { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public string activityNumber { get; set; }
        public string notes { get; set; }
    }

    class CreateCostCodeDto
    {
        public Guid id { get; set; }
        public bool isActive { get; set; }
        public string description { get; set; }
        public string activityNumber { get; set; }
        public List<CostCodeLanguage> languages { get; set; }
        public string notes { get; set; }
        public string type { get; set; }
    }

    class CostCodeLanguage
    {
        public string description { get; set; }
        public string languageType { get; set; }
    }
}
