/*
 * Turns a time-off plan's type name into a short code for display. A null plan, or a type not
 * listed below, gives null.
 */
using Fabric.Model.DataObjects.TimeOff;

namespace Fabric.ViewModels.Utils;

public static class TimeOffExtensions
{
    public static string ToShortTypeName(this PlanBalance plan)
    {
        // Stays null unless one of the cases matches.
        string retVal = null;
        if (plan != null)
        {
            // Matching uses exact, case-sensitive string equality, so a type differing in case or
            // spacing gets no short code.
            switch (plan.PlanType)
            {
                case PlanType_PersonalTimeOff:
                    retVal = ShortPlanType_PersonalTimeOff;
                    break;
                case PlanType_SickTime:
                    retVal = ShortPlanType_SickTime;
                    break;
                case PlanType_Holiday:
                    retVal = ShortPlanType_Holiday;
                    break;
                case PlanType_OtherTimeOff:
                    retVal = ShortPlanType_OtherTimeOff;
                    break;
                case PlanType_VotingTime:
                    retVal = ShortPlanType_VotingTime;
                    break;
                case PlanType_MilitaryLeave:
                    retVal = ShortPlanType_MilitaryLeave;
                    break;
                case PlanType_Unpaidtime:
                    retVal = ShortPlanType_Unpaidtime;
                    break;
                case PlanType_ParentalLeave:
                    retVal = ShortPlanType_ParentalLeave;
                    break;
                case PlanType_Bereavement:
                    retVal = ShortPlanType_Bereavement;
                    break;
                case PlanType_JuryDuty:
                    retVal = ShortPlanType_JuryDuty;
                    break;
            }
        }

        return retVal;
    }

    /// <summary>
    /// These must be const to serve as case labels above. Each long name pairs with the short code
    /// declared after it.
    /// </summary>
    private const string PlanType_PersonalTimeOff = "Personal Time Off";
    private const string ShortPlanType_PersonalTimeOff = "PTO";
    private const string PlanType_SickTime = "Sick Time";
    private const string ShortPlanType_SickTime = "Sick";
    private const string PlanType_Holiday = "Holiday";
    private const string ShortPlanType_Holiday = "HOL";
    private const string PlanType_OtherTimeOff = "Other Time Off";
    private const string ShortPlanType_OtherTimeOff = "OTH";
    private const string PlanType_VotingTime = "Voting Time";
    private const string ShortPlanType_VotingTime = "VOT";
    private const string PlanType_MilitaryLeave = "Military Leave";
    private const string ShortPlanType_MilitaryLeave = "MIL";
    private const string PlanType_Unpaidtime = "Unpaid Time";
    private const string ShortPlanType_Unpaidtime = "UNP";
    private const string PlanType_ParentalLeave = "Parental Leave";
    private const string ShortPlanType_ParentalLeave = "PAR";
    private const string PlanType_Bereavement = "Bereavement";
    private const string ShortPlanType_Bereavement = "BER";
    private const string PlanType_JuryDuty = "Jury Duty";
    private const string ShortPlanType_JuryDuty = "JUR";
}
