/*
 * Supplies the current time as an interface property instead of a static call.
 */
using System;

namespace Fabric.Services
{
	public interface IDateTimeService
	{
		DateTime Now { get; }
	}
}
