/*
 * Holds settings for a BCNavigationBar and copies them onto a bar in Configure. Both icon actions
 * are always applied. Title, commands and right-icon visibility are applied only when set, so
 * unset values leave the bar as it was.
 */
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
	public class NavigationBarConfiguration
	{
		/// <summary>
		/// Starts as the bar's own default title, so Configure writes that default unless the
		/// caller replaces it.
		/// </summary>
		public string Title { get; set; } = (string)BCNavigationBar.TitleProperty.DefaultValue;
		public BCNavigationBar.NavigationAction LeftAction { get; set; }
		public BCNavigationBar.NavigationAction RightAction { get; set; }
		public BCNavigationBar.NavigationAction RightSecondaryAction { get; set; }
		public BCNavigationBar.NavigationAction RightTertiaryAction { get; set; }
		public ICommand LeftCommand { get; set; }
		public ICommand RightCommand { get; set; }
		public bool? RightIconIsVisible { get; set; }

		public NavigationBarConfiguration(BCNavigationBar.NavigationAction leftAction, BCNavigationBar.NavigationAction rightAction)
		{
			LeftAction = leftAction;
			RightAction = rightAction;
		}

		public void Configure(BCNavigationBar navigationBar)
		{
			navigationBar.LeftIconAction = LeftAction;
			navigationBar.RightIconAction = RightAction;

			if (Title != null)
			{
				navigationBar.Title = Title;
			}

			if (LeftCommand != null)
			{
				navigationBar.LeftIconCommand = LeftCommand;
			}

			if (RightCommand != null)
			{
				navigationBar.RightIconCommand = RightCommand;
			}

			// Nullable so that leaving it unset keeps the bar's HasRightIcon, while false hides
			// the icon.
			if (RightIconIsVisible.HasValue)
			{
				navigationBar.HasRightIcon = RightIconIsVisible.GetValueOrDefault(); ;
			}
		}
	}
}
