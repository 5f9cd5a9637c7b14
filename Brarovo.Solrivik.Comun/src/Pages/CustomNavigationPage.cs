/*
 * Forwards this navigation stack's push and pop events to pages that implement
 * INavigationEventReceiver. The page leaving view is told it navigated out, and the page coming
 * into view is told it navigated in, along with whether a push or a pop caused it. Every
 * constructor subscribes the handlers through Init, and Dispose unsubscribes them.
 */
using System;
using System.Linq;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Pages
{    
	public class CustomNavigationPage : NavigationPage, IDisposable
	{
		public Utils.TypePage Type { get; set; }

		public CustomNavigationPage(Page root) : base(root)
		{
			Init();
			// Without an explicit type the stack defaults to INET; the parameterless constructor
			// leaves Type at the enum's default value.
			Type = TypePage.INET;
		}

		public CustomNavigationPage(Page root, TypePage type) : base(root)
		{
			Init();
			Type = type;
		}

		public CustomNavigationPage() : base()
		{
			Init();
		}

		private void Init()
		{
			Pushed += CustomNavigationPage_Pushed;
			Popped += CustomNavigationPage_Popped;
		}

		/// <summary>
		/// Stops following the stack's pushes and pops, for a stack that is being replaced.
		/// </summary>
		public void Dispose()
		{
			Pushed -= CustomNavigationPage_Pushed;
			Popped -= CustomNavigationPage_Popped;
		}

		private void CustomNavigationPage_Pushed(object sender, NavigationEventArgs e)
		{
			// After a push the new page is already on top, so the second-from-last entry is the
			// page being covered; with one page there is nothing to notify.
			if (Navigation.NavigationStack.Count > 1)
			{
				(Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault() as INavigationEventReceiver)?.OnNavigateOut(NavigationSource.Push);
			}
			(e.Page as INavigationEventReceiver)?.OnNavigateIn(NavigationSource.Push);
		}

		private void CustomNavigationPage_Popped(object sender, NavigationEventArgs e)
		{
			(e.Page as INavigationEventReceiver)?.OnNavigateOut(NavigationSource.Pop);
			// After a pop the removed page is gone, so the current last entry is the page now
			// revealed.
			if (Navigation.NavigationStack.Count >= 1)
			{
				(Navigation.NavigationStack.LastOrDefault() as INavigationEventReceiver)?.OnNavigateIn(NavigationSource.Pop);
			}
		}

	}
}
