/*
 * Full time record from the live time record call. It carries the hour fields regular, oT1, oT2,
 * Break and hoursWorked, the start and stop punches with their locations, cost codes and raw event
 * ids, and lists of equipment and meal break exceptions. TimeCardDtoConversions.ToTimeRecord turns
 * each record into a model record.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Fabric.Services.Utils;

namespace Fabric.Services.Data.TimeCard.Dto
{
    public class TimeRecordDto
    {
        public Guid employeeId { get; set; }

        public Guid id { get; set; }

        public double? regular { get; set; }

        public double? oT1 { get; set; }

        public double? oT2 { get; set; }

        public double? Break { get; set; }

        /// <summary>
        /// Unlike the other hour fields this one is decimal, so it cannot hold NaN or infinity.
        /// </summary>
        public decimal? hoursWorked { get; set; }

        public bool isOverlapping { get; set; }

        /// <summary>
        /// The grouped ConvertDto places the record in a weekly card by the week start of this
        /// date.
        /// </summary>
        public DateTime workDate { get; set; }

        public string comments { get; set; }

        public string type { get; set; }

        public Guid? startRawEventId { get; set; }

        public Guid? startLocationId { get; set; }

        public Guid? startCostCodeId { get; set; }

        public DateTime? startDate { get; set; }

        public string startLocationName { get; set; }

        public string startLocationNumber { get; set; }

        public string stopLocationName { get; set; }

        public string stopLocationNumber { get; set; }

        public string startCostCodeName { get; set; }

        public string startCostCodeNumber { get; set; }

        public Guid? stopRawEventId { get; set; }

        public Guid? stopLocationId { get; set; }

        public Guid? stopCostCodeId { get; set; }

        public DateTime? stopDate { get; set; }

        public bool stopIsVirtualPunch { get; set; }

        /// <summary>
        /// Both lists are read through a custom converter, but the attribute comes from
        /// System.Text.Json, so it takes effect only when that serializer reads the record, not
        /// Newtonsoft.
        /// </summary>
        [JsonConverter(typeof(NonStrictArrayConverter<List<TimeRecordEquipmentDto>>))]
        public List<TimeRecordEquipmentDto> timeRecordEquipment { get; set; }

        [JsonConverter(typeof(NonStrictArrayConverter<List<string>>))]
        public List<string> mealBreakExceptions { get; set; }
        
    }

    /// <summary>
    /// Equipment attached to a record; EquipmentToDto fills only equipmentId and timeRecordId, so
    /// timeRecordEquipmentId stays zero and the rest stay null.
    /// </summary>
    public class TimeRecordEquipmentDto
    {
        public Int64 timeRecordEquipmentId { get; set; }

        public Guid? timeRecordId { get; set; }

        public Guid? punchId { get; set; }

        public Guid equipmentId { get; set; }

        public string equipmentNumber { get; set; }

        public string equipmentName { get; set; }
    }

}
