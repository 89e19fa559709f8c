// Stands in for java.io.File and java.io.Writer as the app uses them (a path; a base type).
namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File (string path) { AbsolutePath = System.IO.Path.GetFullPath (path); }
		public string AbsolutePath { get; }
		public string Path => AbsolutePath;
		public string Name => System.IO.Path.GetFileName (AbsolutePath);
		public bool Exists () => System.IO.File.Exists (AbsolutePath) || System.IO.Directory.Exists (AbsolutePath);
	}

	public abstract class Writer : Java.Lang.Object
	{
	}
}
