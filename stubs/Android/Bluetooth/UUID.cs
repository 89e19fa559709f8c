// Stands in for Java.Util.UUID (java.util.UUID): the 128-bit ids of GATT services, characteristics and descriptors.
using System;

namespace Java.Util
{
	public sealed class UUID : IEquatable<UUID>
	{
		readonly Guid value;

		UUID (Guid value) { this.value = value; }

		public static UUID FromString (string name) => new UUID (Guid.Parse (name));

		public bool Equals (UUID other) => other != null && other.value == value;
		public override bool Equals (object obj) => Equals (obj as UUID);
		public override int GetHashCode () => value.GetHashCode ();

		/// <summary>Lower-case 8-4-4-4-12 form, as Java writes it.</summary>
		public override string ToString () => value.ToString ("D");
	}
}
