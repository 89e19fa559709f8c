/*
 * Turns a RecyclerView scroll-state change into a plain callback that fires each time scrolling
 * comes to rest.
 */
using System;
using AndroidX.RecyclerView.Widget;

namespace Mobile.AndroidOS
{
	public class CustomScrollListener : RecyclerView.OnScrollListener
	{

		/// <summary>
		/// Invoked without a null check, so it must be set before the list can reach the idle
		/// state.
		/// </summary>
		public Action StoppedScrolling { get; set; }

		public CustomScrollListener (Action stoppedScrollingCallback)
		{
			StoppedScrolling = stoppedScrollingCallback;
		}

		public override void OnScrollStateChanged (RecyclerView recyclerView, int newState)
		{
			switch (newState) {
			// Only the idle state is handled; dragging and settling are ignored.
			case RecyclerView.ScrollStateIdle:
				// not scrolling
				StoppedScrolling ();
				break;
			}
		}
	}
}
