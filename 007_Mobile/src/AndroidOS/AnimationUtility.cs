/*
 * Runs Android view animations that move, fade, rotate and scale a single view, each lasting 250
 * ms, or 100 ms in the chained variants. The "in" methods make the view visible and slide it from
 * 50 dp away back to its resting place while fading it in. The "out" methods slide it 50 dp away
 * while fading it out, then hide it when the animation set ends. The chained pair run faster,
 * shrink or grow the view, and invoke a caller action at the end so the next step can start only
 * after the current one finishes. FillAfter is set throughout, so the view keeps each animation's
 * final transform.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Views.Animations;  
namespace Mobile.AndroidOS
{
	/*
	 * 
	 * This class will perform the animations needed for the 'chained' animations.
	 * 
	 * 
	 * */

	public class AnimationUtility
	{
		/// <summary>
		/// Rotates from 0 to degree about the centre of the given size, e.g. width 40 and height 20
		/// give a pivot of (20, 10); the optional completionBlock runs once the rotation ends.
		/// </summary>
		public static void AnimateRotateRight(View view, float degree, float width, float height, Action completionBlock = null)
		{
			RotateAnimation animation = new RotateAnimation(0, degree, width / 2f, height / 2f);
			// Without FillAfter the view would snap back to 0 degrees when the animation finishes.
			animation.FillAfter = true;
			animation.Duration = 250;

			animation.AnimationEnd += (sender, e) =>
			{
				if (completionBlock != null)
				{
					completionBlock();
				}
			};

			view.StartAnimation(animation);
		}

		/// <summary>
		/// Runs the opposite turn, from degree back to 0, so it undoes an earlier
		/// AnimateRotateRight given the same degree and size.
		/// </summary>
		public static void AnimateRotateLeft(View view, float degree, float width, float height, Action completionBlock = null)
		{
			RotateAnimation animation = new RotateAnimation(degree, 0, width / 2f, height / 2f);
			animation.FillAfter = true;
			animation.Duration = 250;

			animation.AnimationEnd += (sender, e) =>
			{
				if (completionBlock != null)
				{
					completionBlock();
				}
			};

			view.StartAnimation(animation);
		}

		/// <summary>
		/// density turns 50 dp into pixels, e.g. density 3 starts the view 150 px to the right of
		/// its place, then slides it left into position.
		/// </summary>
		public static void AnimateInLeft(View view, float density)
		{
			// The view is made visible before the animation starts, because a hidden view would
			// not draw the fade-in.
			view.Visibility = ViewStates.Visible;
			TranslateAnimation translateAnimation = new TranslateAnimation(50 * density, 0, 0, 0);
			translateAnimation.Duration = 250;
			translateAnimation.FillAfter = true;

			AlphaAnimation alphaAnimation = new AlphaAnimation(0, 1);
			alphaAnimation.Duration = 250;
			alphaAnimation.FillAfter = true;

			// Passing true makes the translate and alpha children share one interpolator, so they
			// move in step.
			AnimationSet animationSet = new AnimationSet(true);
			animationSet.AddAnimation(translateAnimation);
			animationSet.AddAnimation(alphaAnimation);
			view.StartAnimation(animationSet);
		}

		public static void AnimateInDown(View view, float density)
		{
			view.Visibility = ViewStates.Visible;
			// A negative start Y places the view above its resting position, so it travels
			// downward into place.
			TranslateAnimation translateAnimation = new TranslateAnimation(0, 0, -50 * density, 0);
			translateAnimation.Duration = 250;
			translateAnimation.FillAfter = true;

			AlphaAnimation alphaAnimation = new AlphaAnimation(0, 1);
			alphaAnimation.Duration = 250;
			alphaAnimation.FillAfter = true;

			AnimationSet animationSet = new AnimationSet(true);
			animationSet.AddAnimation(translateAnimation);
			animationSet.AddAnimation(alphaAnimation);
			view.StartAnimation(animationSet);
		}

		public static void AnimateInUp(View view, float density)
		{
			view.Visibility = ViewStates.Visible;
			// A positive start Y places the view below its resting position, so it rises into
			// place.
			TranslateAnimation translateAnimation = new TranslateAnimation(0, 0, 50 * density, 0);
			translateAnimation.Duration = 250;
			translateAnimation.FillAfter = true;

			AlphaAnimation alphaAnimation = new AlphaAnimation(0, 1);
			alphaAnimation.Duration = 250;
			alphaAnimation.FillAfter = true;

			AnimationSet animationSet = new AnimationSet(true);
			animationSet.AddAnimation(translateAnimation);
			animationSet.AddAnimation(alphaAnimation);
			view.StartAnimation(animationSet);
		}

		/// <summary>
		/// The view is not made visible here; it is expected to be showing already.
		/// </summary>
		public static void AnimateOutRight(View view, float density)
		{ 
			TranslateAnimation translateAnimation = new TranslateAnimation(0, 50 * density, 0, 0);
			translateAnimation.Duration = 250;
			translateAnimation.FillAfter = true;

			AlphaAnimation alphaAnimation = new AlphaAnimation(1, 0);
			alphaAnimation.Duration = 250;
			alphaAnimation.FillAfter = true;

			AnimationSet animationSet = new AnimationSet(true);
			animationSet.AddAnimation(translateAnimation);
			animationSet.AddAnimation(alphaAnimation);
			view.StartAnimation(animationSet);

			// Gone removes the view from layout once it has faded, so neighbouring views can take
			// its space.
			animationSet.AnimationEnd += (sender, e) =>
			{
				view.Visibility = ViewStates.Gone;
			};
		}

		public static void AnimateOutUp(View view, float density)
		{ 
			TranslateAnimation translateAnimation = new TranslateAnimation(0, 0, 0, -50 * density);
			translateAnimation.Duration = 250;
			translateAnimation.FillAfter = true;

			AlphaAnimation alphaAnimation = new AlphaAnimation(1, 0);
			alphaAnimation.Duration = 250;
			alphaAnimation.FillAfter = true;

			AnimationSet animationSet = new AnimationSet(true);
			animationSet.AddAnimation(translateAnimation);
			animationSet.AddAnimation(alphaAnimation);
			view.StartAnimation(animationSet);

			animationSet.AnimationEnd += (sender, e) =>
			{
				view.Visibility = ViewStates.Gone;
			};
		}

		public static void AnimateOutDown(View view, float density)
		{ 
			TranslateAnimation translateAnimation = new TranslateAnimation(0, 0, 0, 50 * density);
			translateAnimation.Duration = 250;
			translateAnimation.FillAfter = true;

			AlphaAnimation alphaAnimation = new AlphaAnimation(1, 0);
			alphaAnimation.Duration = 250;
			alphaAnimation.FillAfter = true;

			AnimationSet animationSet = new AnimationSet(true);
			animationSet.AddAnimation(translateAnimation);
			animationSet.AddAnimation(alphaAnimation);
			view.StartAnimation(animationSet);
			animationSet.AnimationEnd += (sender, e) =>
			{
				// Unlike the other out methods, Invisible keeps the view's layout space reserved.
				view.Visibility = ViewStates.Invisible;
			};
		}

		/// <summary>
		/// Both the slide and the fade last 100 ms, and the shrink to half size lasts 50 ms; when
		/// the set ends the view is hidden and then action runs, which allows a following step such
		/// as AnimateInUpChained to start.
		/// </summary>
		public static void AnimateOutDownChained(View view, float density, Action action)
		{
			TranslateAnimation translateAnimation = new TranslateAnimation(0, 0, 0, 50 * density);
			translateAnimation.Duration = 100;
			translateAnimation.FillAfter = true;

			AlphaAnimation alphaAnimation = new AlphaAnimation(1, 0);
			alphaAnimation.Duration = 100;
			alphaAnimation.FillAfter = true;

			// The pivot uses integer halves of the current size, e.g. a 101 by 40 view pivots at
			// (50, 20); a view not yet laid out pivots at (0, 0).
			ScaleAnimation scaleAnimation = new ScaleAnimation(1f, .5f, 1f, .5f, view.Width / 2, view.Height / 2);
			scaleAnimation.Duration = 50;
			scaleAnimation.FillAfter = true;

			AnimationSet animationSet = new AnimationSet(true);
			animationSet.AddAnimation(translateAnimation);
			animationSet.AddAnimation(alphaAnimation);
			animationSet.AddAnimation(scaleAnimation);
			view.StartAnimation(animationSet);

			animationSet.AnimationEnd += (sender, e) =>
			{
				view.Visibility = ViewStates.Invisible;

				if (action != null)
				{
					action();
				}
			};
		}

		/// <summary>
		/// Mirrors AnimateOutDownChained: the view rises 50 dp and fades in over 100 ms, growing
		/// from half size, and action runs at the end.
		/// </summary>
		public static void AnimateInUpChained(View view, float density, Action action)
		{
			view.Visibility = ViewStates.Invisible;

			TranslateAnimation translateAnimation = new TranslateAnimation(0, 0, 50 * density, 0);
			translateAnimation.Duration = 100;
			translateAnimation.FillAfter = true;

			AlphaAnimation alphaAnimation = new AlphaAnimation(0, 1);
			alphaAnimation.Duration = 100;
			alphaAnimation.FillAfter = true;

			ScaleAnimation scaleAnimation = new ScaleAnimation(.5f, 1f, .5f, 1f, view.Width / 2, view.Height / 2);
			scaleAnimation.Duration = 50;
			scaleAnimation.FillAfter = true;
			// The 50 ms offset places the growth in the second half of the 100 ms slide, from 50
			// ms to 100 ms.
			scaleAnimation.StartOffset = 50;

			AnimationSet animationSet = new AnimationSet(true);
			animationSet.AddAnimation(translateAnimation);
			animationSet.AddAnimation(alphaAnimation);
			animationSet.AddAnimation(scaleAnimation);
			// The end handler is attached before StartAnimation, so it is registered before the
			// animation begins to run.
			animationSet.AnimationEnd += (sender, e) =>
			{
				if (action != null)
				{
					action();
				}
			};

			view.Visibility = ViewStates.Visible;
			view.StartAnimation(animationSet);
		}
	}
}
