// Stands in for the resource designer base class (_Microsoft.Android.Resource.Designer) that generated Resource classes derive from.
namespace _Microsoft.Android.Resource.Designer
{
	public class Resource
	{
	}
}
