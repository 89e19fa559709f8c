using System.Threading.Tasks;
using Fabric.Base;
using Fabric.Services;

namespace Fabric.Core
{
	/// <summary>
	/// Implement Update method to run blocking methods in a separate thread.
	/// </summary>
	public class AsyncUpdater : IAsyncUpdate
	{
		public void Update(System.Func<Task> action, bool spawnThread = false, bool ignoreResult = true)
		{
			// When ignoreResult is true the returned task is discarded, so its exceptions go
			// unobserved; otherwise it is passed to Forget.
			var func = ignoreResult ? new System.Action(() => { action(); }) : new System.Action(() => action().Forget());
			
			// Without spawnThread the action starts on the caller's thread and runs synchronously
			// up to its first await.
			if (spawnThread)
			{
				Task.Run(func);
			}
			else
			{
				func?.Invoke();
			}
		}
	}
}
