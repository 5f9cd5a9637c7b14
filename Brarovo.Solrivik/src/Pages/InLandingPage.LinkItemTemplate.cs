namespace Brarovo.Solrivik.Pages {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using FFImageLoading.Forms;
    using Brarovo.Solrivik.Comun.Controls;
    
    
    public partial class InLandingPage : InLandingPageXaml {
        
        private DataTemplate CreateLinkItemTemplate() {
            return new DataTemplate(() => {
                // The one-pixel padding lets the grey background show as a border around the white
                // band.
                var frameGrid = new Grid {
                    Padding = new Thickness(1D),
                    Margin = new Thickness(0D, 0D, 0D, 10D),
                    BackgroundColor = (Color)GetStaticResource("ColorLightGrayInStories")
                };
                
                var bandGrid = new Grid {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0D)
                };
                
                var rowGrid = new Grid {
                    HeightRequest = 65D,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(5D, 0D)
                };
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                
                var tapGesture = new TapGestureRecognizer();
                // The command comes from the page's view model, found by name, because the row's
                // own binding context is the link item; "." then passes that item as the
                // parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.LinkCommand", source: this.FindByName("thisInLandingPage")));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                rowGrid.GestureRecognizers.Add(tapGesture);
                
                // The icon and label ignore input so taps fall through to the row grid's
                // recognizer.
                var icon = new CachedImage {
                    Aspect = Aspect.AspectFit,
                    RetryCount = 0,
                    WidthRequest = 40D,
                    HeightRequest = 40D,
                    VerticalOptions = LayoutOptions.Center,
                    InputTransparent = true
                };
                icon.SetBinding(CachedImage.SourceProperty, new Binding("Icon"));
                icon.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasIcon"));
                rowGrid.Children.Add(icon);
                
                var label = new InetLabelBold {
                    FontSize = 14D,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    CharacterSpacing = 5D,
                    InputTransparent = true
                };
                Grid.SetColumn(label, 1);
                label.SetBinding(Label.TextProperty, new Binding("Label", converter: (IValueConverter)GetStaticResource("UpperCaseConverter")));
                rowGrid.Children.Add(label);
                
                bandGrid.Children.Add(rowGrid);
                frameGrid.Children.Add(bandGrid);
                return frameGrid;
            });
        }
        
        /// <summary>
        /// Page resources win over application resources; a key found in neither makes the
        /// application lookup throw.
        /// </summary>
        private object GetStaticResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
    
    public class InLandingPageXaml : ModelBoundContentPage<global::Brarovo.Solrivik.ViewModels.InLandingViewModel> {
        public InLandingPageXaml() {
        }
    }
}
