/*
 * Request body for one batch submit: an employee, a date range as strings, and separate update,
 * create and delete lists that start empty, so unused lists are sent as empty arrays.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.TimeCard.Dto
{
    public class BatchTimeRecordDto
    {
        public Guid employeeId { get; set; }

        public string startDate { get; set; }

        public string endDate { get; set; }

        public List<BatchTimeRecordItemDto> updates { get; set; } = new List<BatchTimeRecordItemDto>();

        public List<BatchTimeRecordItemDto> creates { get; set; } = new List<BatchTimeRecordItemDto>();

        public List<BatchTimeRecordItemDto> deletes { get; set; } = new List<BatchTimeRecordItemDto>();

    }
}
