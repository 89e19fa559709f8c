/*
 * Returns the params array itself so that an array can be written inline.
 */
namespace Fabric.Core.Utils
{
	public static class Arr
	{
		public static T[] Array<T>(params T[] arr)
		{
			return arr;
		}
    }
}
