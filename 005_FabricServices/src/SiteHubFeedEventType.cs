/*
 * Site hub feed event kinds with explicit values 0 to 5, where Unknown is the default 0.
 */
namespace Fabric.Services
{
	public enum SiteHubFeedEventType
	{
		Unknown = 0,
		SinglePunch = 1,
		CrewPunch = 2,
		FieldNoteCreate = 3,
		ExpenseCreate = 4,
		JobClockCollect = 5
	}
}
