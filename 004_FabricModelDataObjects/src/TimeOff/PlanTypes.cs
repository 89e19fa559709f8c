/*
 * Names the time-off plan types, values 0 to 9 plus 999, and gives each one a readable label
 * through DescriptionAttribute from System.ComponentModel.
 */
using System.ComponentModel;

namespace Fabric.Model.DataObjects.TimeOff
{
	/// <summary>
	/// Each alias has the same Description as its twin, so a label lookup gives the same text for
	/// either name; ToString on a shared value may return either name.
	/// </summary>
	public enum PlanTypes
	{
		[Description("Personal Time Off")]
		PersonalTimeOff = 0,
		[Description("Sick Time")]
		SickTime = 1,
		[Description("Holiday")]
		Holiday = 2,
		[Description("Jury Duty")]
		JuryDuty = 3,
		[Description("Bereavement Leave")]
		BereavementLeave = 4,
		[Description("Unpaid Time")]
		UnpaidTime = 5,
		[Description("Parental Leave")]
		ParentalLeave = 6,
		[Description("Military Leave")]
		MilitaryLeave = 7,
		[Description("Voting Time")]
		VotingTime = 8,
		[Description("Other Time Off")]
		OtherTimeOff = 9,
		// Second names the Blazor pages (002) use, with the same label.
		[Description("Personal Time Off")]
		PaidTimeOff = PersonalTimeOff,
		[Description("Sick Time")]
		SickLeave = SickTime,
		[Description("Jury Duty")]
		Jury = JuryDuty,
		[Description("Bereavement Leave")]
		Bereavement = BereavementLeave,
		[Description("Unpaid Time")]
		Unpaid = UnpaidTime,
		[Description("Parental Leave")]
		Parental = ParentalLeave,
		[Description("Military Leave")]
		MilitaryDuty = MilitaryLeave,
		[Description("Voting Time")]
		VOT = VotingTime,
		[Description("Other Time Off")]
		Other = OtherTimeOff,
		/// <summary>
		/// UserDefined is 999, outside the built-in 0 to 9 range.
		/// </summary>
		[Description("User Defined")]
		UserDefined = 999

	}
}
