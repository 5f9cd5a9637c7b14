/*
 * Builds the item template for the landing page's tappable shortcut pills and looks up value
 * converters by key. Each pill is a 60-high relative layout holding a centered, upper-cased title.
 * Tapping a pill runs the page's ShortcutPillCommand with the pill's item.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class InLandingPage : InLandingPageXaml
    {
        private DataTemplate CreateShortcutPillTemplate()
        {
            return new DataTemplate(() =>
            {
                var pillLayout = new RelativeLayout
                {
                    HeightRequest = 60d,
                    Margin = new Thickness(0d, 0d, 0d, 10d),
                    Padding = new Thickness(0d),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var tapGesture = new TapGestureRecognizer();
                // Binding with the page as its source reads the command from the page's binding
                // context, not from the item bound to the pill.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShortcutPillCommand", source: this));
                // The "." path passes the whole bound item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                pillLayout.GestureRecognizers.Add(tapGesture);

                var titleLabel = new InetLabel
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    CharacterSpacing = 4d,
                    FontSize = 14d
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: FindConverter("UpperCaseConverter")));

                // Constraints from zero to the parent's width and height stretch the label over
                // the whole pill, so centered text sits in the middle.
                pillLayout.Children.Add(titleLabel,
                    Constraint.Constant(0d),
                    Constraint.Constant(0d),
                    Constraint.RelativeToParent(parent => parent.Width),
                    Constraint.RelativeToParent(parent => parent.Height));

                return pillLayout;
            });
        }

        /// <summary>
        /// Page resources are searched first; if the key exists there but is not a converter, this
        /// returns null without checking application resources.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
