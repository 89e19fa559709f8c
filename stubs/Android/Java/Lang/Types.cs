// Stands in for the java.lang value and exception types the app passes across JNI (Number, Double, Integer, String, ICharSequence, Throwable).
using System;

namespace Java.Lang
{
	public interface ICharSequence : Android.Runtime.IJavaObject
	{
		int Length ();
		char CharAt (int index);
		string ToString ();
	}

	public abstract class Number : Object
	{
		protected Number () { }
		protected Number (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
		public abstract double DoubleValue ();
		public virtual int IntValue () => (int) DoubleValue ();
		public virtual long LongValue () => (long) DoubleValue ();
	}

	public sealed class Double : Number
	{
		readonly double value;
		public Double (double value) { this.value = value; }
		public override double DoubleValue () => value;
		/// <summary>
		/// Uses .NET formatting, so 1.0 prints as 1 where Java prints 1.0.
		/// </summary>
		public override string ToString () => value.ToString (System.Globalization.CultureInfo.InvariantCulture);
		public static explicit operator double (Double d) => d.value;
	}

	public sealed class Integer : Number
	{
		readonly int value;
		public Integer (int value) { this.value = value; }
		public override double DoubleValue () => value;
		public override int IntValue () => value;
		public override string ToString () => value.ToString (System.Globalization.CultureInfo.InvariantCulture);
		public static explicit operator int (Integer i) => i.value;
	}

	public sealed class String : Object, ICharSequence
	{
		readonly string value;
		public String (string value) { this.value = value ?? ""; }
		public int Length () => value.Length;
		public char CharAt (int index) => value [index];
		public override string ToString () => value;
	}

	public class Throwable : System.Exception
	{
		public Throwable () { }
		public Throwable (string message) : base (message) { }
	}

	public class Exception : Throwable
	{
		public Exception () { }
		public Exception (string message) : base (message) { }
	}

	public class IllegalArgumentException : Exception
	{
		public IllegalArgumentException (string message) : base (message) { }
	}

	public class IllegalStateException : Exception
	{
		public IllegalStateException (string message) : base (message) { }
	}
}
