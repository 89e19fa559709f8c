/*
 * Binding converter that maps a ClockState to one of three drawables, for clocked in, clocked out
 * and on break. It claims the ClockState to Drawable pair with affinity 100.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Fabric.Base;
using Fabric.ViewModels;
using ReactiveUI;
using Splat;

namespace Mobile.AndroidOS.ValueConverters
{
	public class ClockStateToDrawableConverter : IBindingTypeConverter, IEnableLogger
	{
		private readonly object _obj;
		private readonly Drawable _inColor;
		private readonly Drawable _outColor;
		private readonly Drawable _mealColor;

		/// <summary>
		/// Each colour is wrapped once in a ColorDrawable, and the same instance is returned on
		/// every conversion.
		/// </summary>
		public ClockStateToDrawableConverter(object obj, Color inColor, Color outColor, Color mealColor)
		{
			_obj = obj;
			_inColor = new ColorDrawable(inColor);
			_outColor = new ColorDrawable(outColor);
			_mealColor = new ColorDrawable(mealColor);
		}

		public ClockStateToDrawableConverter(object obj, Drawable inColor, Drawable outColor, Drawable mealColor)
		{
			_obj = obj;

			_inColor = inColor;
			_outColor = outColor;
			_mealColor = mealColor;
		}

		public int GetAffinityForObjects(Type fromType, Type toType)
		{
			if (fromType == typeof(ClockState) && toType == typeof(Drawable))
				return 100;

			return 0;
		}

		#region IBindingTypeConverter Members

		public bool TryConvert(object from, Type toType, object conversionHint, out object result)
		{
			// Any value that is not a ClockState, null included, yields a null result.
			if(from is ClockState)
			{
				switch ((ClockState)from)
				{
					case ClockState.ClockedIn:
						result = _inColor;
						break;
					case ClockState.ClockedOut:
						result = _outColor;
						break;
					case ClockState.OnBreak:
						result = _mealColor;
						break;
					default:
						result = null;
						break;

				}
			}
			else
			{
				result = null;
			}
			

			// Success depends only on whether a drawable was chosen, so an unlisted state or a
			// null drawable from the second constructor reports false.
			return (result != null);
		}
		#endregion
	}
}
