/*
 * Runs an async update action; optional flags spawn a thread or ignore the result, and both
 * default to false.
 */
using System;
using System.Threading.Tasks;

namespace Fabric.Services
{
	public interface IAsyncUpdate
	{
		void Update(Func<Task> action, bool spawnThread = false, bool ignoreResult = false);
	}
}
