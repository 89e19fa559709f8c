// Stands in for Android.Util: attribute sets from layout XML, display metrics, units and state sets.
using System.Collections.Generic;

namespace Android.Util
{
	public interface IAttributeSet
	{
		int AttributeCount { get; }
		string GetAttributeValue (string namespaceUri, string name);
	}

	/// <summary>The attributes of one element of a layout file.</summary>
	public class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		readonly Dictionary<(string ns, string name), string> values = new Dictionary<(string, string), string> ();
		public void Add (string namespaceUri, string name, string value) => values [(namespaceUri, name)] = value;
		public int AttributeCount => values.Count;
		public string GetAttributeValue (string namespaceUri, string name) => values.TryGetValue ((namespaceUri, name), out var v) ? v : null;
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
		public float Density { get; set; } = 1;
		public float ScaledDensity { get; set; } = 1;
	}

	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

	public static class StateSet
	{
		public static readonly int [] WildCard = new int [0];
	}
}
