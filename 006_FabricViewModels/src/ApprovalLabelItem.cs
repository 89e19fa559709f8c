namespace Fabric.ViewModels
{
	/// <summary>
	/// Marks which section heading a row renders.
	/// </summary>
	public class ApprovalLabelItem
	{
		public enum LabelType
		{
			MyTimeCardText,
			EmployeeTimeCardsText,
		}

		public LabelType Type { get; set; }

		public ApprovalLabelItem(LabelType type)
		{
			Type = type;
		}
	}
}
