// Stands in for Java.Lang.Object (Mono.Android): a managed peer whose handle lives in the fake JNI handle table.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	public class Object : IJavaObject, IJavaPeerable, IDisposable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));

		public Object ()
		{
			SetHandle (JniFake.NewPeer (JniPeerMembers.JniPeerType.Name), JniHandleOwnership.TransferLocalRef);
		}

		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle != IntPtr.Zero)
				SetHandle (handle, transfer);
		}

		public IntPtr Handle { get; private set; }

		public virtual JniPeerMembers JniPeerMembers => _members;
		protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;
		protected virtual Type ThresholdType => JniPeerMembers.ManagedPeerType;

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			Handle = value;
			JniFake.Bind (value, this);
		}

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> JniFake.GetPeer<T> (handle);

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> JniFake.GetPeer<T> (handle);

		public T JavaCast<T> () where T : class => this as T ?? throw new InvalidCastException ($"{GetType ()} is not {typeof (T)}");

		/// <summary>
		/// Does nothing; Mono.Android releases the peer's JNI reference.
		/// </summary>
		public virtual void Dispose () { }

		public static implicit operator Object (int value) => new Integer (value);
		public static implicit operator Object (double value) => new Double (value);
		public static implicit operator Object (string value) => value == null ? null : new String (value);
	}
}
