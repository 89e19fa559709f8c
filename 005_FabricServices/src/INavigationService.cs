/*
 * Navigation and prompts for callers. Present and Dismiss take the sender's id, a Screen and
 * Extras. ShowPrompt awaits a yes or no answer, and the text-entry form also returns the typed
 * text.
 */
namespace Fabric.Services
{
	public interface INavigationService
	{
        void Present(System.Guid senderId, Screen screen, Extras extras);
        void Dismiss(System.Guid senderId, Screen screen, Extras extras);
        void ShowSnackbar(string message);
        System.Threading.Tasks.Task<bool> ShowPrompt(string title, string message, string positiveText, string negativeText = null, bool isPositiveDestructive = false);
        /// <summary>
        /// negativeText is required here, while in ShowPrompt it defaults to null.
        /// </summary>
        System.Threading.Tasks.Task<(bool Result, string UserText)> ShowPromptWithTextEntry(string title, string message, string positiveText, string negativeText, bool isPositiveDestructive = false);
	}
}
