/*
 * Reads the log contents or sends the log; both are async and return a string.
 */
using System.Threading.Tasks;

namespace Fabric.Services
{
	public interface ILogService
	{
		Task<string> GetLogContents();
		Task<string> SendLogAsync();
	}
}
