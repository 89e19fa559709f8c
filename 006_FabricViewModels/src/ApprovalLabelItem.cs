/*
 * Tags a row with one of two label kinds, held in a settable Type.
 */
namespace Fabric.ViewModels
{
	public class ApprovalLabelItem
	{
		public enum LabelType
		{
			MyTimeCardText,
			EmployeeTimeCardsText,
			// Second names the Android screens (007) use.
			MY_TIMESHEET = MyTimeCardText,
			EMPLOYEES_SHEETS = EmployeeTimeCardsText,
		}

		public LabelType Type { get; set; }

		public ApprovalLabelItem(LabelType type)
		{
			Type = type;
		}
	}
}
