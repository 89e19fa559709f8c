// Stands in for Android.Views.Animations: animations carry their parameters and, having no frames to draw, start and end at once.
using System;
using System.Collections.Generic;

namespace Android.Views.Animations
{
	public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }

	public abstract class Animation : Java.Lang.Object
	{
		public long Duration { get; set; }
		public long StartOffset { get; set; }
		public bool FillAfter { get; set; }
		public bool FillEnabled { get; set; }
		public bool HasEnded { get; private set; }

		public event EventHandler<AnimationStartEventArgs> AnimationStart;
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;

		internal virtual void Run (View view)
		{
			HasEnded = false;
			AnimationStart?.Invoke (this, new AnimationStartEventArgs (this));
			HasEnded = true;
			AnimationEnd?.Invoke (this, new AnimationEndEventArgs (this));
		}

		public class AnimationStartEventArgs : EventArgs
		{
			public AnimationStartEventArgs (Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}

		public class AnimationEndEventArgs : EventArgs
		{
			public AnimationEndEventArgs (Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}
	}

	public class AlphaAnimation : Animation
	{
		public AlphaAnimation (float fromAlpha, float toAlpha) { FromAlpha = fromAlpha; ToAlpha = toAlpha; }
		public float FromAlpha { get; }
		public float ToAlpha { get; }
	}

	public class RotateAnimation : Animation
	{
		/// <summary>
		/// The pivotX and pivotY arguments are dropped in this stub, whereas Android's
		/// RotateAnimation rotates around that pivot point.
		/// </summary>
		public RotateAnimation (float fromDegrees, float toDegrees, float pivotX, float pivotY) { FromDegrees = fromDegrees; ToDegrees = toDegrees; }
		public float FromDegrees { get; }
		public float ToDegrees { get; }
	}

	public class ScaleAnimation : Animation
	{
		/// <summary>
		/// The from scales and pivot arguments are dropped here, and only ToX and ToY are kept;
		/// Android's ScaleAnimation uses all of them.
		/// </summary>
		public ScaleAnimation (float fromX, float toX, float fromY, float toY, float pivotX, float pivotY) { ToX = toX; ToY = toY; }
		public ScaleAnimation (float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { ToX = toX; ToY = toY; }
		public float ToX { get; }
		public float ToY { get; }
	}

	public class TranslateAnimation : Animation
	{
		public TranslateAnimation (float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { ToXDelta = toXDelta; ToYDelta = toYDelta; }
		/// <summary>
		/// The Dimension types are ignored, so a relative to-value is stored as a plain delta;
		/// Android resolves relative values against the view or parent size.
		/// </summary>
		public TranslateAnimation (Dimension fromXType, float fromXValue, Dimension toXType, float toXValue, Dimension fromYType, float fromYValue, Dimension toYType, float toYValue)
		{ ToXDelta = toXValue; ToYDelta = toYValue; }
		public float ToXDelta { get; }
		public float ToYDelta { get; }
	}

	public class AnimationSet : Animation
	{
		readonly List<Animation> animations = new List<Animation> ();
		public AnimationSet (bool shareInterpolator) { }
		public void AddAnimation (Animation a) => animations.Add (a);
		public IList<Animation> Animations => animations;

		internal override void Run (View view)
		{
			foreach (var a in animations)
				a.Run (view);
			base.Run (view);
		}
	}
}
