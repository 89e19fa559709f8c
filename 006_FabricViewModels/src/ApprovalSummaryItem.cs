/*
 * Holds display data for one employee row in an approval summary. It carries the name and id, five
 * hour values with their labels, button texts, approval labels, the pay period summary, and flags
 * for download state, the logged-in user, a details tap, problems and approval changes. All
 * members are plain settable properties without logic, so whoever builds the item must fill them.
 */
using System;
using Fabric.Model.DataObjects;

namespace Fabric.ViewModels
{
	public class ApprovalSummaryItem
	{
		public string     EmployeeName              { get; set; }
		public Guid       EmployeeId                { get; set; }
		public TimeCardHours RegularHours           { get; set; }
		public TimeCardHours Overtime1Hours         { get; set; }
		public TimeCardHours Overtime2Hours         { get; set; }
		public TimeCardHours BreakHours             { get; set; }
		public TimeCardHours TotalHours             { get; set; }
		public string     RegularHoursLabel         { get; set; }
		public string     Overtime1HoursLabel       { get; set; }
		public string     Overtime2HoursLabel       { get; set; }
		public string     BreakHoursLabel           { get; set; }
		public string     TotalHoursLabel           { get; set; }
		public string     DetailsButtonText         { get; set; }
		public PayPeriodSummary PayPeriodSummary    { get; set; }
		public string     EmployeeApprovedLabel     { get; set; }
		public string     SupervisorApprovedLabel   { get; set; }
		public string     ApproveButtonText         { get; set; }
		/// <summary>
		/// No code here keeps these flags consistent with PayPeriodSummary or the hour values.
		/// </summary>
		public bool       IsDownloaded              { get; set; }
		public bool       IsLoggedInUser            { get; set; }
		public bool       DidTapDetails             { get; set; }
		public string     ErrorMessage              { get; set; }
		public bool       HasProblems               { get; set; }
		public string     LoadingTimePlaceholderText { get; set; }
		public string     LoadingTotalPlaceholderText { get; set; }
		public bool       CanChangeApproval         { get; set; }
		public bool       IsApproved                { get; set; }
	}
}
