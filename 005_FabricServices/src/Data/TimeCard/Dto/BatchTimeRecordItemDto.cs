/*
 * One time record inside a batch request. It holds start and stop times, locations and cost codes,
 * and its equipment; the delete path fills only id, so every other field keeps its default or
 * null.
 */
using System;
using System.Collections.Generic;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.TimeCard.Dto
{
    public class BatchTimeRecordItemDto
    {
        public string comments { get; set; }

        public Guid employeeId { get; set; }

        public Guid id { get; set; }

        /// <summary>
        /// UpdateTimeRecord fills this with the name of the model record's type enum member.
        /// </summary>
        public string type { get; set; }

        public Guid? startLocationId { get; set; }

        public Guid? startCostCodeId { get; set; }

        public DateTime? startDate { get; set; }

        public Guid? stopCostCodeId { get; set; }

        public Guid? stopLocationId { get; set; }

        public DateTime? stopDate { get; set; }

        public List<TimeRecordEquipmentDto> timeRecordEquipment { get; set; }
    }
}
