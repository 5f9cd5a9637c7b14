using System;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages {

    public partial class InLandingPage : InLandingPageXaml {
        private sealed partial class PillsTemplate {
            internal object LoadDataTemplate() {
                var cardGrid = new Grid() {
                    RowSpacing = 0
                };
                cardGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                cardGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                var banner = new RelativeLayout() {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 0, 0, 10),
                    HeightRequest = 190,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(banner, 0);

                var tapGesture = new TapGestureRecognizer();
                var page = root as Element;
                object commandSource = page != null ? page.FindByName<object>("thisInLandingPage") : null;
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PillCommand", source: commandSource));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                banner.GestureRecognizers.Add(tapGesture);

                var image = new CachedImage();
                SetFullSizeConstraints(image);
                image.Aspect = Aspect.AspectFill;
                image.RetryCount = 0;
                image.SetBinding(CachedImage.SourceProperty, "Image");
                ((System.Collections.Generic.ICollection<View>)banner.Children).Add(image);

                var overlay = new BoxView();
                SetFullSizeConstraints(overlay);
                overlay.Opacity = 0.4;
                overlay.BackgroundColor = Color.Black;
                ((System.Collections.Generic.ICollection<View>)banner.Children).Add(overlay);

                var textGrid = new Grid();
                SetFullSizeConstraints(textGrid);
                textGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(45, GridUnitType.Star) });
                textGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1) });
                textGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(55, GridUnitType.Star) });
                textGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                textGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(5, GridUnitType.Star) });
                textGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                var titleLabel = new InetLabel();
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 1);
                titleLabel.VerticalOptions = LayoutOptions.End;
                titleLabel.TextColor = Color.White;
                titleLabel.SetBinding(Label.TextProperty, "Title");
                titleLabel.HorizontalOptions = LayoutOptions.Center;
                titleLabel.Style = FindStyle("InetTitleBoldStyle");
                titleLabel.HorizontalTextAlignment = TextAlignment.Center;
                textGrid.Children.Add(titleLabel);

                var separator = new Grid();
                Grid.SetRow(separator, 1);
                Grid.SetColumnSpan(separator, 3);
                separator.HorizontalOptions = LayoutOptions.CenterAndExpand;
                separator.WidthRequest = 100;
                separator.BackgroundColor = Color.White;
                textGrid.Children.Add(separator);

                var descriptionLabel = new InetLabel();
                Grid.SetRow(descriptionLabel, 2);
                Grid.SetColumn(descriptionLabel, 1);
                descriptionLabel.HorizontalTextAlignment = TextAlignment.Center;
                descriptionLabel.HorizontalOptions = LayoutOptions.Center;
                descriptionLabel.TextColor = Color.White;
                descriptionLabel.FontSize = 14;
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                descriptionLabel.Style = FindStyle("InetLabelLightStyle");
                textGrid.Children.Add(descriptionLabel);

                ((System.Collections.Generic.ICollection<View>)banner.Children).Add(textGrid);
                cardGrid.Children.Add(banner);

                var shortcutsList = new FlowListView();
                shortcutsList.BackgroundColor = Color.Transparent;
                Grid.SetRow(shortcutsList, 1);
                shortcutsList.SetBinding(FlowListView.FlowItemsSourceProperty, "Shortcuts");
                shortcutsList.FlowColumnCount = 1;
                shortcutsList.HasUnevenRows = false;
                shortcutsList.RowHeight = 80;
                shortcutsList.ScrollEnabled = false;
                shortcutsList.SeparatorVisibility = SeparatorVisibility.None;
                shortcutsList.SetBinding(VisualElement.IsVisibleProperty, "HasShortcut");
                shortcutsList.VerticalOptions = LayoutOptions.Start;

                var shortcutLoader = new ShortcutPillTemplateLoader();
                var shortcutTemplate = new DataTemplate(shortcutLoader.LoadDataTemplate);
                var shortcutParents = new object[parentValues.Length + 3];
                Array.Copy(parentValues, 0, shortcutParents, 3, parentValues.Length);
                shortcutParents[0] = shortcutTemplate;
                shortcutParents[1] = shortcutsList;
                shortcutParents[2] = cardGrid;
                shortcutLoader.parentValues = shortcutParents;
                shortcutLoader.root = root;
                shortcutsList.FlowColumnTemplate = shortcutTemplate;
                cardGrid.Children.Add(shortcutsList);

                return cardGrid;
            }

            private static void SetFullSizeConstraints(View view) {
                RelativeLayout.SetWidthConstraint(view, Constraint.RelativeToParent(parent => parent.Width));
                RelativeLayout.SetHeightConstraint(view, Constraint.RelativeToParent(parent => parent.Height));
                RelativeLayout.SetXConstraint(view, Constraint.Constant(0));
                RelativeLayout.SetYConstraint(view, Constraint.Constant(0));
            }

            private Style FindStyle(string key) {
                object value;
                var page = root as VisualElement;
                if (page != null && page.Resources != null && page.Resources.TryGetValue(key, out value))
                    return value as Style;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value as Style;
                return null;
            }
        }
    }
}
