/*
 * Compact record inside one week of the cached reply, with a single location and cost code, start
 * and stop times, hour fields, exceptions and comments; ToTimeCard converts each one to a model
 * record.
 */
using System;
using System.Collections.Generic;
using Fabric.Services.Data.Shared.Dto;
using Newtonsoft.Json;

namespace Fabric.Services.Data.TimeCard.Dto
{
    public class TimeRecordSimpleDto
    {
        public string id { get; set; }

        public DateTime date { get; set; }

        public string locationName { get; set; }

        public string locationNumber { get; set; }

        public Guid locationId { get; set; }

        public string costCodeName { get; set; }

        public string costCodeNumber { get; set; }

        public Guid costCodeId { get; set; }

        public DateTime? startTime { get; set; }

        public DateTime? stopTime { get; set; }

        public double? ot1 { get; set; }

        public double? ot2 { get; set; }

        public double? reg { get; set; }

        /// <summary>
        /// break is a C# keyword, so the property is capitalised and the Newtonsoft attribute keeps
        /// the JSON name lowercase.
        /// </summary>
        [JsonProperty("break")]
        public double? Break { get; set; }

        public string type { get; set; }
        
        public TimeRecordExceptionDto exceptions { get; set; }

        public List<string> mealBreakExceptions { get; set; }

        public string comments { get; set; }
    }
}
