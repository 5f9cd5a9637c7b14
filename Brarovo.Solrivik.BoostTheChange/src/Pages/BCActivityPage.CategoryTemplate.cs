/*
 * Builds the item template for the activity page's category chips, and looks up the resources that
 * template needs. Each item becomes an outer grid whose background is bound to the item's Color,
 * with a 1-unit padding so it shows as a colored rim around an inner grid. Tapping the inner grid
 * runs CategoryTapCommand from the page's binding context. Paired triggers on the item's Selected
 * value swap the inner fill and the label's color and font. Every resource lookup goes through
 * GetStaticResource, which checks the page first and then the application.
 */
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCActivityPage : BCActivityPageXaml, IClosable
    {
        /// <summary>
        /// Plantilla para las categorias
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs once for each item shown, so every chip gets its own views,
            // triggers and gesture recognizer, and its binding context is that item.
            DataTemplate dataTemplate = new DataTemplate(() =>
            {
                Grid panelBorde = new Grid()
                {
                    HeightRequest = 32,
                    Padding = new Thickness(1),
                    Margin = new Thickness(0, 0, 8, 0)
                };
                // With Padding 1, only a one-unit edge of this color stays visible around the
                // inner grid.
                panelBorde.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Color"));

                Grid panelCategorias = new Grid();
                TapGestureRecognizer tgrCategories = new TapGestureRecognizer();
                // The source is set explicitly because the chip's own binding context is the
                // category item, not the page's view model that holds the command.
                tgrCategories.SetBinding(TapGestureRecognizer.CommandProperty,
                                         new Binding("BindingContext.CategoryTapCommand",
                                                     source: this.thisBCActivityPage));
                // The "." path passes the whole bound category item as the command parameter.
                tgrCategories.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                panelCategorias.GestureRecognizers.Add(tgrCategories);
                // The true and false triggers work as a pair; when Selected matches neither, no
                // setter applies and the grid keeps its default background.
                panelCategorias.Triggers.Add(new DataTrigger(typeof(Grid))
                {
                    Binding = new Binding("Selected"),
                    Value = "true",
                    Setters = {
                        new Setter
                        {
                            // The setter value is a Binding, so a selected chip is filled with the
                            // item's own Color.
                            Property = BackgroundColorProperty,
                            Value = new Binding("Color")
                        }
                    }
                });
                panelCategorias.Triggers.Add(new DataTrigger(typeof(Grid))
                {
                    Binding = new Binding("Selected"),
                    Value = "false",
                    Setters = {
                        new Setter
                        {
                            Property = BackgroundColorProperty,
                            Value = GetStaticResource("ColorBlackBoostTheChange")
                        }
                    }
                });
                // If the key is absent, GetStaticResource returns null and this unboxing cast
                // throws.
                InetLabel labelCategory = new InetLabel()
                {
                    TextColor = (Color)GetStaticResource("ColorWhiteBoostTheChange"),
                    Margin = new Thickness(12, 0, 12, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // These are dynamic resources, so changing these keys at runtime restyles labels
                // that already exist.
                labelCategory.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
                labelCategory.SetDynamicResource(Label.FontSizeProperty, "10HelveticaSize");
                labelCategory.SetBinding(Label.TextProperty,
                                         new Binding("Title",
                                                     converter: (IValueConverter)GetStaticResource("UpperCaseConverter")));
                // A selected chip shows black text in the medium font on top of the colored fill.
                labelCategory.Triggers.Add(new DataTrigger(typeof(InetLabel))
                {
                    Binding = new Binding("Selected"),
                    Value = "true",
                    Setters =
                    {
                        new Setter
                        {
                            Property = Label.TextColorProperty,
                            Value = GetStaticResource("ColorBlackBoostTheChange"),
                        },
                        new Setter
                        {
                            Property = Label.FontFamilyProperty,
                            Value = new DynamicResource("NeueHelveticaforZenritorMedium")
                        }
                    }
                });
                // Restores the white text and light font when Selected turns false.
                labelCategory.Triggers.Add(new DataTrigger(typeof(InetLabel))
                {
                    Binding = new Binding("Selected"),
                    Value = "false",
                    Setters =
                    {
                        new Setter
                        {
                            Property= Label.TextColorProperty,
                            Value = GetStaticResource("ColorWhiteBoostTheChange"),
                        },
                        new Setter
                        {
                            Property= Label.FontFamilyProperty,
                            Value = new DynamicResource("NeueHelveticaforZenritorLt")
                        }
                    }
                });
                panelCategorias.Children.Add(labelCategory);
                // The returned outer grid is the template root, with the label nested inside the
                // inner grid.
                panelBorde.Children.Add(panelCategorias);

                return panelBorde;
            });
            return dataTemplate;
        }

        /// <summary>
        /// Busca un recurso en la pagina y, si no esta, en la aplicacion
        /// </summary>
        private object GetStaticResource(string key)
        {
            // The page is checked first, so a page entry overrides an application entry with the
            // same key.
            if (this.Resources != null && this.Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Null when neither dictionary has the key; callers pass the result straight to
            // setters or casts.
            return null;
        }
    }
}
