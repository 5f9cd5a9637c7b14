/*
 * Builds the template that renders each subcategory item as a tappable, bordered label. Each item
 * is nested grids: a black root for spacing, a border grid coloured by the page's selected
 * category, an inner grid filled according to the item's Selected value, and an uppercase label.
 * Item-level bindings read Name, Selected and Color from the item. Border colour and tap command
 * bind to the page's BindingContext instead. Resource keys are resolved through
 * FindStaticResource.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCSearchPage : BCSearchPageXaml, IClosable
    {
        private DataTemplate CreateSubcategoryTemplate()
        {
            // The factory runs once per realized item, so every lookup and trigger below is
            // rebuilt for each item, and resources are read at that moment rather than when the
            // template is created.
            return new DataTemplate(() =>
            {
                // The cast needs the key to resolve, because FindStaticResource returns null when
                // it doesn't and unboxing null into Color throws.
                var label = new InetLabel
                {
                    TextColor = (Color)FindStaticResource("ColorWhiteBoostTheChange"),
                    Margin = new Thickness(12, 0, 12, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                label.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZaraLt");
                label.SetDynamicResource(Label.FontSizeProperty, "10HelveticaSize");
                // The displayed text is the item's Name passed through the converter found in
                // resources.
                label.SetBinding(Label.TextProperty, new Binding("Name", converter: (IValueConverter)FindStaticResource("UpperCaseConverter")));

                // This trigger is paired with the unselected one below, so font and colour switch
                // both ways as Selected changes.
                var labelSelectedTrigger = new DataTrigger(typeof(InetLabel))
                {
                    Binding = new Binding("Selected"),
                    Value = "true"
                };
                labelSelectedTrigger.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new DynamicResource("NeueHelveticaforZaraMedium") });
                labelSelectedTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindStaticResource("ColorBlackBoostTheChange") });
                label.Triggers.Add(labelSelectedTrigger);

                var labelUnselectedTrigger = new DataTrigger(typeof(InetLabel))
                {
                    Binding = new Binding("Selected"),
                    Value = "false"
                };
                labelUnselectedTrigger.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new DynamicResource("NeueHelveticaforZaraLt") });
                labelUnselectedTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindStaticResource("ColorWhiteBoostTheChange") });
                label.Triggers.Add(labelUnselectedTrigger);

                var innerGrid = new Grid();

                var gridSelectedTrigger = new DataTrigger(typeof(Grid))
                {
                    Binding = new Binding("Selected"),
                    Value = "true"
                };
                // When the item is selected, the fill takes that item's own Color rather than a
                // shared resource.
                gridSelectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new Binding("Color") });
                innerGrid.Triggers.Add(gridSelectedTrigger);

                var gridUnselectedTrigger = new DataTrigger(typeof(Grid))
                {
                    Binding = new Binding("Selected"),
                    Value = "false"
                };
                gridUnselectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("ColorBlackBoostTheChange") });
                innerGrid.Triggers.Add(gridUnselectedTrigger);

                innerGrid.Children.Add(label);

                // The 1-unit padding leaves a thin edge around the inner grid where this grid's
                // background shows as a border.
                var borderGrid = new Grid
                {
                    Padding = new Thickness(1)
                };
                // Setting source to this resolves the path against the page rather than the item,
                // so every item's border shares the selected category's colour.
                borderGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BindingContext.SelectedCategory.Color", source: this));
                borderGrid.Children.Add(innerGrid);

                var rootGrid = new Grid
                {
                    Padding = new Thickness(0, 0, 8, 1),
                    BackgroundColor = (Color)FindStaticResource("ColorBlackBoostTheChange")
                };

                var tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SubcategoryTapCommand", source: this));
                // The "." path passes the whole item as the parameter, so the page command knows
                // which subcategory was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                rootGrid.GestureRecognizers.Add(tapGesture);

                rootGrid.Children.Add(borderGrid);
                return rootGrid;
            });
        }

        /// <summary>
        /// Page resources are checked before application resources, so a page entry overrides an
        /// application one with the same key. The method returns null when neither has the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
