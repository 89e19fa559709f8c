/*
 * Groups a pay period with approval summaries keyed by Guid: one overall summary and a list of
 * daily summaries for each key. Both dictionaries start empty rather than null.
 */
using Fabric.Services.Data.TimeRecord.Dto;
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.PayPeriod.Dto
{
	public class PayPeriodAndApprovalsSummaryDto
	{
		public PayPeriodDto PayPeriod { get; set; }
		public Dictionary<Guid, ApprovalSummaryDto> ApprovalSummaries { get; set; } = new Dictionary<Guid, ApprovalSummaryDto>();
		public Dictionary<Guid, List<DailyApprovalSummaryDto>> DailyApprovalSummaries { get; set; } = new Dictionary<Guid, List<DailyApprovalSummaryDto>>();
	}
}
