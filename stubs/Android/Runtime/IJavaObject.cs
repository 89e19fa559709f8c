// Stands in for Android.Runtime.IJavaObject and Java.Interop.IJavaPeerable: anything with a JNI handle.
using System;

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	public static class JavaObjectExtensions
	{
		/// <summary>
		/// Managed cast only; Xamarin's JavaCast can make a new peer of T.
		/// </summary>
		public static T JavaCast<T> (this IJavaObject instance) where T : class
			=> instance == null ? null : instance as T ?? throw new InvalidCastException ($"{instance.GetType ()} is not {typeof (T)}");
	}
}

namespace Java.Interop
{
	public interface IJavaPeerable
	{
		IntPtr Handle { get; }
	}
}
