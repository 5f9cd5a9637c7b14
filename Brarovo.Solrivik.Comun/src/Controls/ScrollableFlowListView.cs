using Brarovo.Solrivik.Comun.Dtos;
using System;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
	/// <summary>
	/// Scrollable flow list view.
	/// </summary>
	public class ScrollableFlowListView : FlowListView
	{
		private readonly ScrollPosition scrollY;
		public int CurrentElementPlaying { get; set; } = -1;
		public Func<int, double> GetCurrentOffsetYFromRenderer;
		public bool IsShown;

		public ScrollableFlowListView()
		{
			scrollY = new ScrollPosition();
		}
		public event EventHandler<ScrollPosition> OnScrollYRequested;
		public event EventHandler ScrollStarted;
		public event EventHandler ScrollEnded;

		public event EventHandler OnScroll;

		/// <summary>
		/// Used to programatically indicate if comun enables/disables custom osx scrollview delegate functionality.
		/// </summary>
		public bool EnableCustomDelegateScrollOniOS { get; set; }
		/// <summary>
		/// Set on BoostTheChange pages, whose swipe back follows that module's navigation.
		/// </summary>
		public bool IsBCSwipeBack { get; set; }
		/// <summary>
		/// First position of the first visible element in the collection
		/// </summary>
		public int CurrentFirstVisibleElementPosition { get; set; }
		/// <summary>
		/// Second position of the first visible element in the collection
		/// </summary>
		public int CurrentSecondVisibleElementPosition { get; set; }
		/// <summary>
		/// Y offset of the first visible element
		/// </summary>
		public float CurrentFirstVisibleElementY { get; set; }
		/// <summary>
		/// Y offset of the list like we see it with the system scroll bar.
		/// </summary>
		public float CurrentScrollY { get; set; }
		/// <summary>
		/// Y offset of the second visible element
		/// </summary>
		public float CurrentSecondVisibleElementY { get; set; }
		/// <summary>
		/// Last offset of the visible element
		/// </summary>
		public float CurrentFirstVisibleElementLastOffset { get; set; }

		/// <summary>
		/// Occurs when scrolling to the top is requested.
		/// </summary>
		public event EventHandler EventScrollToTop;

		/// <summary>
		/// Scrolls to the top.
		/// </summary>
		///
		/// <param name="animate">If set to <c>true</c> animate.</param>
		public void ScrollToTop(bool animate = true)
		{
			EventScrollToTop?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Sends the scroll event.
		/// </summary>
		public void SendScrollEvent()
		{
			this.OnScroll?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets the current scroll y.
		/// </summary>
		/// <returns>The current scroll y.</returns>
		public ScrollPosition GetCurrentScrollY()
		{
			// A new instance is returned because scrollY is one object for the control's lifetime.
			// Handing out the field would let callers change the stored position, and would tie
			// their copy to later renderer updates.
			return new ScrollPosition {Element = scrollY.Element, Offset = scrollY.Offset};
		}

		/// <summary>
		/// Request ScrollYTo to the implementation
		/// </summary>
		/// <param name="scrollPosition">Scroll position.</param>
		public void ScrollYTo(ScrollPosition scrollPosition)
		{
			// This check runs before the event is raised, so on any platform other than Android no
			// OnScrollYRequested handler ever runs.
			if (Device.RuntimePlatform != Device.Android)
			{
				throw new NotImplementedException("ScrollYTo method only is implemented on Android platform");
			}

			OnScrollYRequested?.Invoke(this, scrollPosition);
		}

		/// <summary>
		/// Gets the current offset y for a item position in the list.
		/// </summary>
		/// <returns>The current offset y.</returns>
		public double GetCurrentOffsetY(int itemPosition)
		{
			// This returns 0 when no renderer has supplied the delegate, which looks the same as a
			// real offset of 0.
			return GetCurrentOffsetYFromRenderer?.Invoke(itemPosition) ?? 0d;
		}

		/// <summary>
		/// It is only called from android renderer to indicate the position of the current item visible at the top
		/// corner of the screen and the offset from the top border.
		/// </summary>
		/// <param name="element">Element.</param>
		/// <param name="offset">Offset.</param>
		public void SetScrollYFromRenderer(int element, int offset)
		{
			// The position is stored before OnScroll is raised, so handlers that call
			// GetCurrentScrollY see the new element and offset.
			scrollY.Update(element, offset);

			SendScrollEvent();
		}

		/// <summary>
		/// Gets the position of the current first visible element in the list.
		/// </summary>
		public int GetCurrentFirstVisibleElement()
		{
			return CurrentFirstVisibleElementPosition;
		}

		/// <summary>
		/// Gets the current first visible element offset.
		/// </summary>
		/// <returns>The current first visible element offset.</returns>
		public int GetCurrentFirstVisibleElementOffset()
		{
			// The cast truncates toward zero, so 12.9 becomes 12 and -0.5 becomes 0.
			return (int) CurrentScrollY;
		}

		/// <summary>
		/// Invokes end of Scrolled event.
		/// </summary>
		public void InvokeScrolledEnded()
		{
			ScrollEnded?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Invokes the scroll started event.
		/// </summary>
		///
		public void InvokeScrollStarted()
		{
			ScrollStarted?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Resets the scroll start stop subscriptions.
		/// </summary>
		///
		public void ResetScrollStartStopSubscriptions()
		{
			// This drops every subscriber to both events, including handlers added by other code.
			ScrollStarted = null;
			ScrollEnded = null;
		}
	}
}
