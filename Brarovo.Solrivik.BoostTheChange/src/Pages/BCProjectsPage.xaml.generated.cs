/*
 * Builds, in code, the item views for two lists on the projects page: category chips and project
 * cards. CategoryItemTemplate puts together each chip from grids, a label, a tap gesture and data
 * triggers. It finds named elements and resources through the parentValues it is given, falling
 * back to application resources. ProjectItemTemplate passes its work to the page's own
 * CreateProjectTemplate. Both need their fields set before LoadDataTemplate runs, since the
 * lookups and the delegation read them.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCProjectsPage : BCProjectsPageXaml
    {
        private sealed partial class CategoryItemTemplate
        {
            /// <summary>
            /// Searched in array order by FindReference and FindResource; it must be non-null
            /// before LoadDataTemplate, which loops over it.
            /// </summary>
            internal object[] parentValues;

            internal BCProjectsPage root;

            /// <summary>
            /// Builds one chip per call, with a new tree of views each time, so no view is shared
            /// between items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The outer grid is filled with the item's Color. Its 1-unit padding leaves a thin
                // rim of that color around the inner grid, which shows as a border while the inner
                // grid is black.
                var outerGrid = new Grid
                {
                    HeightRequest = 32d,
                    Padding = new Thickness(1d),
                    Margin = new Thickness(0d, 0d, 8d, 0d)
                };
                outerGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Color"));

                var categoryGrid = new Grid();

                var tapGesture = new TapGestureRecognizer();
                // The command comes from the page's binding context, found by the name
                // "thisBCProjectsPage" rather than from the item. The parameter "." passes the
                // tapped item itself, so one page-level command handles every chip.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CategoryTapCommand", source: FindReference("thisBCProjectsPage")));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                categoryGrid.GestureRecognizers.Add(tapGesture);

                // When Selected is "true", the inner grid takes the item's Color, so the whole
                // chip is filled and the rim no longer stands out. The "false" trigger below sets
                // the fill back to black.
                var selectedGridTrigger = new DataTrigger(typeof(Grid))
                {
                    Binding = new Binding("Selected"),
                    Value = "true"
                };
                selectedGridTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = new Binding("Color")
                });
                categoryGrid.Triggers.Add(selectedGridTrigger);

                var unselectedGridTrigger = new DataTrigger(typeof(Grid))
                {
                    Binding = new Binding("Selected"),
                    Value = "false"
                };
                unselectedGridTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = FindResource("ColorBlackBoostTheChange")
                });
                categoryGrid.Triggers.Add(unselectedGridTrigger);

                // The starting style is white text in the light font, the same as the unselected
                // trigger sets. On selection the triggers switch it to black in the medium font,
                // so it stays readable on the colored fill.
                var titleLabel = new InetLabel
                {
                    TextColor = (Color)FindResource("ColorWhiteBoostTheChange"),
                    Margin = new Thickness(12d, 0d, 12d, 0d),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                titleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
                titleLabel.SetDynamicResource(Label.FontSizeProperty, "10HelveticaSize");
                // The title is shown in upper case by the converter found in resources.
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title", converter: (IValueConverter)FindResource("UpperCaseConverter")));

                var selectedLabelTrigger = new DataTrigger(typeof(InetLabel))
                {
                    Binding = new Binding("Selected"),
                    Value = "true"
                };
                selectedLabelTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = FindResource("ColorBlackBoostTheChange")
                });
                selectedLabelTrigger.Setters.Add(new Setter
                {
                    Property = Label.FontFamilyProperty,
                    Value = new DynamicResource("NeueHelveticaforZenritorMedium")
                });
                titleLabel.Triggers.Add(selectedLabelTrigger);

                var unselectedLabelTrigger = new DataTrigger(typeof(InetLabel))
                {
                    Binding = new Binding("Selected"),
                    Value = "false"
                };
                unselectedLabelTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = FindResource("ColorWhiteBoostTheChange")
                });
                unselectedLabelTrigger.Setters.Add(new Setter
                {
                    Property = Label.FontFamilyProperty,
                    Value = new DynamicResource("NeueHelveticaforZenritorLt")
                });
                titleLabel.Triggers.Add(unselectedLabelTrigger);

                categoryGrid.Children.Add(titleLabel);
                outerGrid.Children.Add(categoryGrid);
                return outerGrid;
            }

            /// <summary>
            /// Returns the first object with that name in any parent's name scope, or null when
            /// none has it. Parents with no name scope are skipped.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        INameScope scope = NameScope.GetNameScope(bindable);
                        object found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }

            /// <summary>
            /// The first match in parentValues wins, then application resources are checked.
            /// Returns null when the key is found nowhere.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        return value;
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;
                return null;
            }
        }

        /// <summary>
        /// The project card of the list, built by the page's project template.
        /// </summary>
        private sealed class ProjectItemTemplate
        {
            internal object[] parentValues;

            internal BCProjectsPage root;

            internal object LoadDataTemplate()
            {
                // Needs root to be set. The card layout is defined by the page, so this class only
                // creates a fresh instance of it for each item.
                return root.CreateProjectTemplate().CreateContent();
            }
        }
    }
}
