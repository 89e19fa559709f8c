/*
 * Binding converter that maps a bool to one of two ViewStates, which default to Invisible for
 * false and Visible for true. It claims the bool to ViewStates pair with affinity 100 and declines
 * every other pair with 0.
 */
using System;
using Android.Views;
using Fabric.Base;
using ReactiveUI;
using Splat;

namespace Mobile.AndroidOS.ValueConverters
{
	public class BoolToViewStatesConverter : IBindingTypeConverter, IEnableLogger
	{

		private ViewStates _falseState;
		private ViewStates _trueState;

		/// <summary>
		/// Passing ViewStates.Gone as falseState collapses the view instead of leaving empty space.
		/// </summary>
		public BoolToViewStatesConverter(ViewStates falseState = ViewStates.Invisible, ViewStates trueState = ViewStates.Visible)
		{
			_falseState = falseState;
			_trueState = trueState;
		}

		public int GetAffinityForObjects(Type fromType, Type toType)
		{
			if (fromType == typeof(bool) && toType == typeof(ViewStates))
				return 100;

			return 0;
		}

		#region IBindingTypeConverter Members

		public bool TryConvert(object from, Type toType, object conversionHint, out object result)
		{
			try
			{
				// Unboxing null or a non-bool throws; the catch logs the target type, sets the
				// result to null and reports failure.
				if ((bool)from)
				{
					result = _trueState;
				}
				else
				{
					result = _falseState;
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
