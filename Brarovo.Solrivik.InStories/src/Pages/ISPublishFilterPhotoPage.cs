/*
 * Builds the photo-filter picker page: the constructor pins the gallery grid under a square region
 * of the layout, and OnAppearing configures the navigation bar, initializes the binding context,
 * yields once to the UI thread and then adds one tile per filter to FilterGallery. OnDisappearing
 * removes those tiles and disposes the binding context, so each appearance rebuilds the gallery
 * from the current Filters. Tapping a tile's image sends that filter to the binding context's
 * filter-selected command, and each tile's label turns black while its filter's IsSelected is
 * true.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.InStories.Behaviors;
using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.InStories.Service;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISPublishFilterPhotoPage : ISPublishFilterPhotoPageXaml
    {
        public ISPublishFilterPhotoPage()
        {
            InitializeComponent();

            // The gallery starts at y equal to the parent width and takes the remaining height, so
            // a 400 by 700 parent leaves a 400 square above and a 300 high gallery below; the null
            // x and width constraints keep their defaults.
            RelativeLayout.Children.Add(GridImageGallery, null,
                Constraint.RelativeToParent((parent) => { return parent.Width; }),
                null,
                Constraint.RelativeToParent((parent) => { return parent.Height - parent.Width; })
            );
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Modal use gets a close action and an apply button whose icon is hidden; the pushed
            // flow gets back and next actions instead.
            if (BindingContext.IsModal)
            {
                new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Close,
                                               InStoriesNavigationBar.NavigationAction.ApplyFilter,
                                               InStoriesNavigationBar.NavigationAction.None,
                                               InStoriesNavigationBar.NavigationAction.None)
                {
                    LeftCommand = BindingContext.CloseModalCommand,
                    Title = TextResources.is_publish_options_filter_photo_title,
                    LineIsVisible = false,
                    RightCommand = BindingContext.ApplyFilterCommand,
                    RightIconIsVisible = false,
                    RightButtonApplyIsVisible = true
                }.Configure(NavigationBar);
            }
            else
            {
                new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Back,
                                               InStoriesNavigationBar.NavigationAction.Next,
                                               InStoriesNavigationBar.NavigationAction.None,
                                               InStoriesNavigationBar.NavigationAction.None)
                {
                    Title = TextResources.is_publish_options_filter_photo_title,
                    RightCommand = BindingContext.NextCommand,
                    LineIsVisible = false
                }.Configure(NavigationBar);
            }

            // Init runs before the tiles are built because CreateImageGallery reads
            // BindingContext.Filters.
            BindingContext.Init();

            // The yield gives the UI thread a turn so pending layout can run before
            // GridImageGallery.Height is read for tile sizing.
            await WaitForImageGalleryIsPaintedAsync();
            CreateImageGallery();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Clearing here keeps a later OnAppearing from adding a second set of tiles beside the
            // old ones.
            if (FilterGallery.Children != null)
            {
                FilterGallery.Children.Clear();
            }

            BindingContext.Dispose();
        }

        private void CreateImageGallery()
        {
            // The starting 80 is always replaced by one of the branches below: a 300 high gallery
            // gives 120 tiles on phones and 150 on tablets.
            var imageSize = 80.0;
            if (Device.Idiom != TargetIdiom.Tablet)
            {
                imageSize = GridImageGallery.Height / 2.5;
            }
            else
            {
                imageSize = GridImageGallery.Height / 2.0;
            }

            foreach (Filter filter in BindingContext.Filters)
            {
                Grid column = new Grid
                {
                    Margin = new Thickness(10.0, 0.0, 5.0, 0.0)
                };
                // Row 0 sizes to the filter name and row 1 holds the square image cell of
                // imageSize.
                column.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                column.RowDefinitions.Add(new RowDefinition { Height = imageSize });

                column.ColumnDefinitions.Add(new ColumnDefinition { Width = imageSize });

                var text = new InStoriesLabel
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Style = Xamarin.Forms.Application.Current.Resources["LightLabelStyle"] as Style,
                    Text = filter.Name,
                };

                var multiTrigger = new MultiTrigger(typeof(InStoriesLabel));
                var condition = new BindingCondition();
                // The binding source is the filter object itself, so the trigger follows that
                // filter's IsSelected whatever the label's own binding context is; when it is
                // false the label falls back to the style's color.
                condition.Binding = new Binding("IsSelected", BindingMode.TwoWay, null, null, null, filter);
                condition.Value = true;
                multiTrigger.Conditions.Add(condition);
                var setter = new Setter { Property = Label.TextColorProperty, Value = Color.Black };
                multiTrigger.Setters.Add(setter);

                text.Triggers.Add(multiTrigger);

                var border = new Border()
                {
                    BackgroundColor = Color.Transparent,
                    BorderColor = Color.LightGray,
                    BorderWidth = 1.0f
                };

                var boderGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                border.Content = boderGrid;

                // Width and height requests equal imageSize, and AspectFill crops the preview to
                // fill that square.
                var image = new FilterImage()
                {
                    OriginalSource = filter.Source,
                    Filter = filter.Type,
                    DownsampleToViewSize = true,
                    HeightRequest = imageSize,
                    WidthRequest = imageSize,
                    Aspect = Aspect.AspectFill
                };

                boderGrid.Children.Add(image, 0, 0);

                // Only the image carries the tap recognizer, so tapping the name label does not
                // select the filter.
                var tap = new TapGestureRecognizer
                {
                    Command = BindingContext.OnFilterSelectedCommand,
                    CommandParameter = filter
                };

                image.GestureRecognizers.Add(tap);

                column.Children.Add(text, 0, 0);
                column.Children.Add(border, 0, 1);

                FilterGallery.Children.Add(column);
            }
        }

        private async Task WaitForImageGalleryIsPaintedAsync()
        {
            // The short delay is awaited inside a callback marshalled to the main thread, so the
            // caller resumes only after that queued work has run.
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                await Task.Delay(1);
            });
        }
    }
}
