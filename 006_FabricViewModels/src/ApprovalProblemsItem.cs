/*
 * Carries a problems heading and list plus a warnings heading and list.
 */
using System.Collections.Generic;

namespace Fabric.ViewModels
{
	public class ApprovalProblemsItem
	{
		public string       ProblemsMessage { get; set; }
		public List<string> Problems        { get; set; }
		public string       WarningsMessage { get; set; }
		public List<string> Warnings        { get; set; }
	}
}
