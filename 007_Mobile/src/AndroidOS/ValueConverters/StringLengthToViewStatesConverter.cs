/*
 * Binding converter that maps a string to one of two ViewStates: null or empty gives the false
 * state, and any other text, whitespace included, gives the true state. It claims the string to
 * ViewStates pair with affinity 100.
 */
using System;
using Android.Views;
using Fabric.Base;
using ReactiveUI;
using Splat;

namespace Mobile.AndroidOS.ValueConverters
{
	public class StringLengthToViewStatesConverter : IBindingTypeConverter, IEnableLogger
	{

		private ViewStates _falseState;
		private ViewStates _trueState;

		public StringLengthToViewStatesConverter(ViewStates falseState = ViewStates.Invisible, ViewStates trueState = ViewStates.Visible)
		{
			_falseState = falseState;
			_trueState = trueState;
		}

		public int GetAffinityForObjects(Type fromType, Type toType)
		{
			if (fromType == typeof(string) && toType == typeof(ViewStates))
				return 100;

			return 0;
		}

		#region IBindingTypeConverter Members

		public bool TryConvert(object from, Type toType, object conversionHint, out object result)
		{
			try
			{
				// A cast of null to string succeeds, so null reaches the false branch; a
				// non-string value throws and is logged, leaving a null result and failure.
				if (String.IsNullOrEmpty((string)from))
				{
					result = _falseState;
				}
				else
				{
					result = _trueState;
				}
			}
			catch (Exception e)
			{
				Fabric.Base.LogHost.Default.Error(e, "Couldn't convert object to type: " + toType);
				result = null;
				return false;
			}

			return true;
		}
		#endregion
	}
}
