// Stands in for Java.Interop's member access (JniPeerMembers and its accessors, JniType, JniObjectReference, JniArgumentValue) over the fake JNI.
using System;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Java.Interop
{
	public struct JniObjectReference
	{
		public JniObjectReference (IntPtr handle) { Handle = handle; }
		public IntPtr Handle { get; }
		public bool IsValid => Handle != IntPtr.Zero;
	}

	[StructLayout (LayoutKind.Explicit)]
	public struct JniArgumentValue
	{
		[FieldOffset (0)] bool z;
		[FieldOffset (0)] int i;
		[FieldOffset (0)] long j;
		[FieldOffset (0)] double d;
		[FieldOffset (0)] IntPtr l;

		public JniArgumentValue (bool value) : this () { z = value; }
		public JniArgumentValue (int value) : this () { i = value; }
		public JniArgumentValue (long value) : this () { j = value; }
		public JniArgumentValue (double value) : this () { d = value; }
		/// <summary>
		/// The float is widened into the double slot; Java.Interop keeps it as a 4-byte float, as
		/// JNI's jvalue does.
		/// </summary>
		public JniArgumentValue (float value) : this () { d = value; }
		public JniArgumentValue (IntPtr value) : this () { l = value; }
		public JniArgumentValue (JniObjectReference value) : this () { l = value.Handle; }

		internal bool Bool => z;
		internal int Int32 => i;
		internal long Int64 => j;
		internal double Double => d;
		internal IntPtr Handle => l;
	}

	public sealed class JniType
	{
		internal JniType (string name) { Name = name; PeerReference = new JniObjectReference (JniFake.Add (this)); }
		public string Name { get; }
		public JniObjectReference PeerReference { get; }
	}

	[AttributeUsage (AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute () { }
		public ExportAttribute (string name) { Name = name; }
		public string Name { get; }
	}

	public class JniPeerMembers
	{
		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerType = new JniType (jniPeerTypeName);
			ManagedPeerType = managedPeerType;
			InstanceMethods = new JniInstanceMethods (this);
			StaticMethods = new JniStaticMethods (this);
			InstanceFields = new JniInstanceFields ();
			StaticFields = new JniStaticFields (this);
		}

		public JniType JniPeerType { get; }
		public Type ManagedPeerType { get; }
		public JniInstanceMethods InstanceMethods { get; }
		public JniStaticMethods StaticMethods { get; }
		public JniInstanceFields InstanceFields { get; }
		public JniStaticFields StaticFields { get; }

		string Class => JniPeerType.Name;

		public sealed class JniInstanceMethods
		{
			readonly JniPeerMembers m;
			internal JniInstanceMethods (JniPeerMembers members) { m = members; }

			/// <summary>
			/// Arguments are ignored and no constructor runs yet; FinishCreateInstance calls it.
			/// Java.Interop calls the constructor here when declaringType is the peer type, which
			/// leaves FinishCreateInstance with nothing to do.
			/// </summary>
			public unsafe JniObjectReference StartCreateInstance (string signature, Type declaringType, JniArgumentValue* args)
				=> new JniObjectReference (JniFake.NewPeer (m.Class));

			public unsafe void FinishCreateInstance (string signature, IJavaPeerable self, JniArgumentValue* args)
			{
				var values = JniFake.Arguments (signature, args);
				JniFake.PeerOf (self).Bag ["<init>"] = values;
				JniFake.InvokeInstance (m.Class, "<init>." + signature, self, values);
			}

			unsafe object Invoke (string id, IJavaPeerable self, JniArgumentValue* args)
				=> JniFake.InvokeInstance (m.Class, id, self, JniFake.Arguments (id, args));

			public unsafe void InvokeVirtualVoidMethod (string id, IJavaPeerable self, JniArgumentValue* args) => Invoke (id, self, args);
			public unsafe bool InvokeVirtualBooleanMethod (string id, IJavaPeerable self, JniArgumentValue* args) => Invoke (id, self, args) is bool b && b;
			public unsafe int InvokeVirtualInt32Method (string id, IJavaPeerable self, JniArgumentValue* args) => Convert.ToInt32 (Invoke (id, self, args) ?? 0);
			public unsafe JniObjectReference InvokeVirtualObjectMethod (string id, IJavaPeerable self, JniArgumentValue* args)
				=> new JniObjectReference (JniFake.ToHandle (Invoke (id, self, args)));
		}

		public sealed class JniStaticMethods
		{
			readonly JniPeerMembers m;
			internal JniStaticMethods (JniPeerMembers members) { m = members; }

			unsafe object Invoke (string id, JniArgumentValue* args) => JniFake.InvokeStatic (m.Class, id, JniFake.Arguments (id, args));

			public unsafe void InvokeVoidMethod (string id, JniArgumentValue* args) => Invoke (id, args);
			public unsafe bool InvokeBooleanMethod (string id, JniArgumentValue* args) => Invoke (id, args) is bool b && b;
			public unsafe int InvokeInt32Method (string id, JniArgumentValue* args) => Convert.ToInt32 (Invoke (id, args) ?? 0);
			public unsafe JniObjectReference InvokeObjectMethod (string id, JniArgumentValue* args) => new JniObjectReference (JniFake.ToHandle (Invoke (id, args)));
		}

		public sealed class JniInstanceFields
		{
			public JniObjectReference GetObjectValue (string id, IJavaPeerable self) => new JniObjectReference (JniFake.ToHandle (JniFake.GetField (self, id)));
			public bool GetBooleanValue (string id, IJavaPeerable self) => JniFake.GetField (self, id) is bool b && b;
			public int GetInt32Value (string id, IJavaPeerable self) => Convert.ToInt32 (JniFake.GetField (self, id) ?? 0);
			public void SetValue (string id, IJavaPeerable self, JniObjectReference value) => JniFake.SetField (self, id, JniFake.ToManaged (value.Handle));
			public void SetValue (string id, IJavaPeerable self, bool value) => JniFake.SetField (self, id, value);
			public void SetValue (string id, IJavaPeerable self, int value) => JniFake.SetField (self, id, value);
			public void SetValue (string id, IJavaPeerable self, double value) => JniFake.SetField (self, id, value);
		}

		public sealed class JniStaticFields
		{
			readonly JniPeerMembers m;
			internal JniStaticFields (JniPeerMembers members) { m = members; }
			public JniObjectReference GetObjectValue (string id) => new JniObjectReference (JniFake.ToHandle (JniFake.GetStaticField (m.Class, id)));
			public void SetValue (string id, JniObjectReference value) => JniFake.SetStaticField (m.Class, id, JniFake.ToManaged (value.Handle));
		}
	}
}
