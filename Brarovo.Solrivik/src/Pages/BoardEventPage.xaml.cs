/*
 * Drives a board event page where users read and post comments. After the binding context finishes
 * its async initialization, the comment entry grid is shown if the header leaves room; from then
 * on it is shown or hidden as the list's first item scrolls in or out, unless the keyboard is
 * open. A message received while the page is visible records which comment to answer, focuses the
 * editor and scrolls to that comment's parent. Sending then posts an answer or a new comment based
 * on that recorded id, which is cleared when the keyboard closes.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages {
	public partial class BoardEventPage : BoardEventPageXaml {
		/// <summary>
		/// When null or empty, the next send posts a new comment instead of an answer.
		/// </summary>
		string commentIdToAnswer;
		/// <summary>
		/// Stays false until FinishLoad runs, so first-item events that fire before initialization
		/// completes leave the grid alone.
		/// </summary>
		bool loadHeaderFinished;
		bool keyboardIsOpened = false;

		public BoardEventPage ()
		{
			InitializeComponent ();
		}

		protected override async void OnFirstAppearing ()
		{
			base.OnFirstAppearing ();
			await BindingContext.InitializeAsync ();
			FinishLoad ();
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.BoardsValue;
			MessagingCenter.Instance.Send (Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
			// Subscribed on every appearance and removed in OnDisappearing, so the request only
			// reaches a visible page.
			MessagingCenter.Instance.SubscribeOnThreadSafe<string> (this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT", commentId => {
				OpenKeyboardAndScrollToAnswerAsync (commentId).ConfigureAwait (false);
			});
			// Detached in OnDisappearing so repeated appearances don't stack handlers.
			FlowListView.OnFirstItemAppearing += OnFirstItemAppearing;
			FlowListView.OnFirstItemDisappearing += OnFirstItemDisappearing;
			RootPage.Instance ().HideSlideUpMenu (false);
		}

		protected override void OnDisappearing ()
		{
			base.OnDisappearing ();
			MessagingCenter.Instance.Send (Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);
			MessagingCenter.Instance.UnsubscribeOnThreadSafe<string> (this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT");
			FlowListView.OnFirstItemAppearing -= OnFirstItemAppearing;
			FlowListView.OnFirstItemDisappearing -= OnFirstItemDisappearing;
			RootPage.Instance ().ShowSlideUpMenu ();
		}

		protected override void OnKeyboardStatusChanged (KeyboardStatus keyboardStatus)
		{
			base.OnKeyboardStatusChanged (keyboardStatus);
			keyboardIsOpened = false;
			if (keyboardStatus == KeyboardStatus.Opened || keyboardStatus == KeyboardStatus.Opening) {
				keyboardIsOpened = true;
			}

			// On Android a Closed status also clears the answer target; on other platforms only
			// Closing does.
			if (keyboardStatus == KeyboardStatus.Closing || (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed)) {
				commentIdToAnswer = null;
			}
		}

		void OnFirstItemAppearing (object sender, EventArgs e)
		{
			if (!keyboardIsOpened && loadHeaderFinished) {
				ShowTextCommentGrid ();
			}
		}

		void OnFirstItemDisappearing (object sender, EventArgs e)
		{
			if (!keyboardIsOpened && loadHeaderFinished) {
				HideTextCommentGrid ();
			}
		}

		void ShowTextCommentGrid ()
		{
			var isVisible = false;
			if (BindingContext?.BoardEventItem != null && BindingContext.BoardEventItem.AllowsComments) {
				isVisible = true;
			}
			TextCommentGrid.IsVisible = isVisible;
		}

		void HideTextCommentGrid ()
		{
			TextCommentGrid.IsVisible = false;
		}

		async void SendCommentOrAnswer (object sender, EventArgs e)
		{
			ICommentRow scrollToViewCommentRow = null;
			if (string.IsNullOrEmpty (commentIdToAnswer)) {
				scrollToViewCommentRow = await this.BindingContext?.SendCommentAsync ();
			} else {
				scrollToViewCommentRow = await this.BindingContext.SendAnswerAsync (commentIdToAnswer);
			}
			if (scrollToViewCommentRow != null) {
				FlowListView.FlowScrollTo (scrollToViewCommentRow, ScrollToPosition.End, true);
			}
		}

		void FinishLoad ()
		{
			loadHeaderFinished = true;
			// Example: header 600, screen 800, status bar 24 gives 650 < 776, so the grid shows.
			if ((FlowListView.Header as View).Height + 50 < Globals.ScreenHeight - Globals.StatusBarHeight) {
				ShowTextCommentGrid ();
			}
		}

		async Task OpenKeyboardAndScrollToAnswerAsync (string commentId)
		{
			if (!ExpandableEditor.IsFocused) {
				if (Device.RuntimePlatform == Device.Android) {
					await Task.Delay (50);
				}
				ExpandableEditor.Focus ();
			}
			// Set before the delay, so a send during the wait already goes out as an answer.
			commentIdToAnswer = commentId;
			var comment = this.BindingContext?.Comments?.GetParentComment (commentId);
			await Task.Delay (350);
			FlowListView.FlowScrollTo (comment, ScrollToPosition.MakeVisible, true);
		}
	}
}
