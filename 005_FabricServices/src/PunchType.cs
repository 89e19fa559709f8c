/*
 * Values start at 1, so MidnightSplit is 15. Inserting a member shifts every later value.
 */
namespace Fabric.Services
{
	public enum PunchType
	{
		JobClock = 1,
		PocketClock,
		ClockPoint,
		BlackBerry,
		iPhone,
		Android,
		WindowsPhone,
		WebClock,
		JobClockHornet,
		Aopllo,
		TimeCardPunch,
		ConnectClock,
		Connect,
		BulkTimeEntry,
		MidnightSplit
	}
}
