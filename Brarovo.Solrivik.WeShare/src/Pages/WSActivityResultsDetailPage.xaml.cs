/*
 * Code-behind for a detail page that shows one activity's map pin and image gallery, driven by its
 * BindingContext. On first appearance InitializePage clears the old gallery, reloads the
 * advertisement, then pins the location and builds a two-column photo grid. Later appearances
 * refresh only the map. The isFirstAppearing flag links the two appearance handlers so a freshly
 * initialized map is not positioned twice.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.ContentViews;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSActivityResultsDetailPage : WSActivityResultsDetailPageXaml
    {
        /// <summary>
        /// Set by OnFirstAppearing and cleared by OnAppearing, so at most one OnAppearing call
        /// skips the map refresh.
        /// </summary>
        bool isFirstAppearing;

        public WSActivityResultsDetailPage()
        {
            InitializeComponent();
            // The list views exist only after InitializeComponent, so the templates are assigned
            // here.
            RecurrenceDatesListView.ItemTemplate = CreateRangeTemplate();
            OtherActivitiesListView.FlowColumnTemplate = CreateOtherActivityTemplate();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            WSRootPage.ShowMenu();

            WSRootPage.ConfigureNavigationBarActions(BindingContext.Navigation,
                    new NavigationBarConfiguration(WeShareNavigationBar.NavigationAction.Back, WeShareNavigationBar.NavigationAction.None, WeShareNavigationBar.NavigationAction.None)
                    {
                        Title = Title
                    });

            // Skipped while the flag is set, because InitializePage positions the map itself once
            // the reload finishes.
            if (!isFirstAppearing)
            {
                UpdateMapPosition();
            }

            isFirstAppearing = false;
        }

        protected override async void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            isFirstAppearing = true;

            await InitializePage();
        }

        protected override bool OnBackButtonPressed()
        {
            // When this page is the only one on the stack, the home page is opened and true is
            // returned to consume the back press.
            if (Navigation.NavigationStack.Count() <= 1)
            {
                Facades.Get<IPageService>().OpenInetHome(true, null);
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        void UpdateMapPosition()
        {
            // Online activities have no coordinates to parse, so the map is left untouched.
            if (BindingContext.ActivityItem.IsOnlineActivity)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // LocationCoordinates is read as "latitude,longitude". For example, "40.4,-3.7"
                // yields Position(40.4, -3.7). Invariant culture keeps the dot parsing correctly
                // on comma-decimal locales.
                var coordinates = BindingContext.ActivityItem.LocationCoordinates.Split(',');
                var position = new Xamarin.Forms.Maps.Position(double.Parse(coordinates[0], CultureInfo.InvariantCulture), double.Parse(coordinates[1], CultureInfo.InvariantCulture));
                // Clearing first leaves exactly one pin after repeated refreshes.
                Map.Pins.Clear();
                Map.Pins.Add(new Xamarin.Forms.Maps.Pin()
                {
                    Position = position,
                    Label = ""
                });
                // The move is delayed 500 ms. Returning false stops the timer after one run.
                Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                {
                    Map.MoveToRegion(Xamarin.Forms.Maps.MapSpan.FromCenterAndRadius(position, Xamarin.Forms.Maps.Distance.FromMeters(100)));
                    return false;
                });
            });
        }

        public async Task InitializePage()
        {
            // Removes the gallery grid from a previous run. Catching the exception covers the case
            // where Photos has no children yet.
            if (Photos.Children != null)
            {
                try
                {
                    Photos.Children.RemoveAt(0);
                }
                catch
                {
                }
            }
            // The map update runs after the reload whether or not it succeeded. UpdateMapPosition
            // marshals its UI work to the main thread, which matters because the continuation may
            // run off it.
            await BindingContext.ReloadAdvertisement().ContinueWith(t => UpdateMapPosition());

            CreateGridGallery();
        }

        void CreateGridGallery()
        {
            var margin = 32d;

            var grid = new Grid
            {
                Margin = new Thickness(margin, margin, margin, 30),
            };

            var columnDefinition = new Xamarin.Forms.ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star),
            };

            grid.ColumnDefinitions.Add(columnDefinition);
            grid.ColumnDefinitions.Add(columnDefinition);

            var rowDefinition = new Xamarin.Forms.RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            };

            grid.RowDefinitions.Add(rowDefinition);

            var row = 0;
            var col = 0;

            if (BindingContext?.ActivityItem?.ImageList != null)
            {
                foreach (string image in BindingContext.ActivityItem.ImageList)
                {
                    // Wraps after two cells. For example, five images land at (col,row)
                    // (0,0),(1,0),(0,1),(1,1),(0,2), giving three rows.
                    if (col > 1)
                    {
                        grid.RowDefinitions.Add(rowDefinition);
                        row++;
                        col = 0;
                    }

                    var item = new Grid();

                    // Binding the cell to itself makes its height follow its width, so every cell
                    // is square.
                    item.BindingContext = item;
                    item.SetBinding(Grid.HeightRequestProperty, "Width");

                    CachedImage _image = new CachedImage
                    {
                        Source = ImageSource.FromUri(new Uri(image)),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Aspect = Aspect.AspectFill
                    };

                    item.Children.Add(_image);
                    // A tap passes this image's URL string to ImageTappedCommand.
                    item.GestureRecognizers.Add(new TapGestureRecognizer
                    {
                        Command = BindingContext.ImageTappedCommand,
                        CommandParameter = image
                    });
                    grid.Children.Add(item, col, row);

                    col++;
                }
            }
            Photos.Children.Add(grid, 0, 0);
        }
    }
}
