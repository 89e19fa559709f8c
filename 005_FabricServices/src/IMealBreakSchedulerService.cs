/*
 * Schedules a titled notification some minutes ahead under an int code; Cancel takes a list of
 * such codes.
 */
using System.Collections.Generic;

namespace Fabric.Services
{
	public interface IMealBreakSchedulerService
    {
		void Cancel(List<int> notificationCodes);
		void Schedule(int notificationCode, int minutesUntilNotification, string title, string text);
    }
}
