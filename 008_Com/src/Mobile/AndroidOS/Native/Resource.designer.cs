namespace Mobile.AndroidOS.Native {
	public class Resource : _Microsoft.Android.Resource.Designer.Resource {
        public Resource ()
        {
        }
    }
}
