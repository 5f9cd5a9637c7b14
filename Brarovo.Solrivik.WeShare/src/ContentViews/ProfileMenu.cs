/*
 * Builds a vertical menu from a bound collection of profile entries. Each time a collection is
 * assigned to ProfileMenuItems, Reload rebuilds the children as a tappable label plus a one-unit
 * black line per entry. A tap executes ProfileMenuItemTappedCommand with that entry, reading the
 * command at tap time, so it may be bound before or after the items.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.WeShare.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    /// <summary>
    /// The entries of the WeShare profile menu, one row each with a line under it; a tap runs
    /// ProfileMenuItemTappedCommand with the entry.
    /// </summary>
    public class ProfileMenu : StackLayout
    {
        public static readonly BindableProperty ProfileMenuItemTappedCommandProperty = BindableProperty.Create(nameof(ProfileMenuItemTappedCommand), typeof(ICommand), typeof(ProfileMenu), null, BindingMode.OneWay);

        /// <summary>
        /// The callback fires only when a different collection is assigned; adding or removing
        /// items in the same collection does not rebuild the menu.
        /// </summary>
        public static readonly BindableProperty ProfileMenuItemsProperty = BindableProperty.Create(nameof(ProfileMenuItems), typeof(ObservableCollection<ProfileMenuItem>), typeof(ProfileMenu), null, BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => (bindable as ProfileMenu)?.Reload());

        public ICommand ProfileMenuItemTappedCommand
        {
            get { return (ICommand)GetValue(ProfileMenuItemTappedCommandProperty); }
            set { SetValue(ProfileMenuItemTappedCommandProperty, value); }
        }

        public ObservableCollection<ProfileMenuItem> ProfileMenuItems
        {
            get { return (ObservableCollection<ProfileMenuItem>)GetValue(ProfileMenuItemsProperty); }
            set { SetValue(ProfileMenuItemsProperty, value); }
        }

        public ProfileMenu()
        {
            // Zero spacing keeps each separator directly against its label.
            Spacing = 0;
        }

        private void Reload()
        {
            // Clearing first makes a reassignment replace the rows rather than append to them; a
            // null collection leaves the menu empty.
            Children.Clear();
            if (ProfileMenuItems == null)
                return;

            foreach (var profileMenuItem in ProfileMenuItems)
            {
                var label = new WeShareLabel
                {
                    Text = profileMenuItem.Name,
                    FontSize = 16,
                    HeightRequest = 60,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(20, 0, 20, 0)
                };
                // Each lambda captures its own entry, since the foreach variable is fresh per
                // iteration; with no command bound, a tap does nothing.
                label.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() => ProfileMenuItemTappedCommand?.Execute(profileMenuItem))
                });
                Children.Add(label);
                // A separator follows every entry, including the last, so three entries give six
                // children.
                Children.Add(new BoxView { BackgroundColor = Color.Black, HeightRequest = 1 });
            }
        }
    }
}
