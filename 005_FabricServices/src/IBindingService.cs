/*
 * Reports that a property of a sender, identified by a Guid, changed, passing the name and value
 * as strings.
 */
using System;

namespace Fabric.Services
{
	public interface IBindingService
	{
		void PropertyChanged(Guid senderId, string name, string value);
	}
}
