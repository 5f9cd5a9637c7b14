/*
 * Builds a page that shows one preview tile per photo filter and forwards carousel moves and taps
 * to its view model. The constructor places GridImageGallery in the relative layout, starting at a
 * y offset equal to the parent width and filling the remaining height. On first appearance the
 * view model is initialized, the page yields briefly so the gallery can be measured, and then
 * tiles sized from that measured height are added to FilterGallery. Each later appearance
 * reconfigures the navigation bar, with its Next action bound to the view model's NextCommand.
 */
using Brarovo.Solrivik.InStories.ViewModels;
using System;
using Xamarin.Forms;
using CarouselView.FormsPlugin.Abstractions;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.InStories.ContentViews;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.InStories.Pages
{
	public partial class ISPublishFilterPhotosPage : ISPublishFilterPhotosPageXaml
    {
        #region Attributes

        /// <summary>
        /// Set true once the gallery tiles have been built, and set back to false by OnAppearing.
        /// </summary>
        private bool isFirstAppearing = false;

        #endregion  // Fin Attributes


        #region Constructor

        public ISPublishFilterPhotosPage()
		{
			InitializeComponent ();
            // With a 400x800 parent the gallery sits at y=400 and is 400 high, leaving a square
            // band as wide as the page above it.
            RelativeLayout.Children.Add(GridImageGallery,
                null,
                Constraint.RelativeToParent(parent => parent.Width),
                null,
                Constraint.RelativeToParent(parent => parent.Height - parent.Width));
        }
        #endregion  // Fin Constructor

        #region Overrides

        protected override async void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            // Must run before CreateImageGallery, which iterates BindingContext.Filters.
            BindingContext.Init();

            // Esperar que se pinte parcialmente la gallery de imágenes
            await WaitForImageGalleryIsPaintedAsync();
            // Tile sizes are computed from GridImageGallery.Height, so this must follow the wait
            // that lets the gallery be laid out.
            CreateImageGallery();

            isFirstAppearing = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the bar is set up again when the user comes back from a
            // later page.
            new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Back, InStoriesNavigationBar.NavigationAction.Next)
            {
                Title = Comun.Localization.TextResources.is_publish_options_filter_photo_title,
                RightCommand = BindingContext.NextCommand,
                LineIsVisible = false
            }.Configure(NavigationBar);

            // Termina el AODA
            isFirstAppearing = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        #endregion  // FIn Overrides

        #region CreateComponent
        private void CreateImageGallery()
        {
            // The 80 default is always replaced by one of the branches below. A gallery 400 high
            // gives 160 per tile on a phone and 200 on a tablet.
            var heightWidthSpace = 80.0;

            // obtengo la altura para la img segun el tamaño del grid
            if (Device.Idiom != TargetIdiom.Tablet)
                heightWidthSpace = GridImageGallery.Height / 2.5;
            else
                heightWidthSpace = GridImageGallery.Height / 2;


            // Cada foto con sus elementos
            foreach (var filterImage in BindingContext.Filters)
            {
                // The outer margin spaces the tiles apart inside FilterGallery.
                var grid = new Grid() { Margin = new Thickness(10, 0, 5, 0) };
                // Row 0 sizes itself to the filter name label.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // Row 1 and the single column share the same size, so the image cell is square.
                grid.RowDefinitions.Add(new RowDefinition { Height = heightWidthSpace });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = heightWidthSpace });

                // Título del filtro
                var label = new Comun.Controls.InStoriesLabel
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Style = Application.Current.Resources["LightLabelStyle"] as Style,
                    Text = filterImage.Name
                };
                // While the filter's IsSelected is true the name turns black; otherwise it keeps
                // the colour from LightLabelStyle.
                label.Triggers.Add(new MultiTrigger(typeof(Comun.Controls.InStoriesLabel))
                {
                    Conditions =
                        {
                            new BindingCondition
                            {
                                Binding = new Binding("IsSelected", BindingMode.TwoWay, source: filterImage),
                                Value = true
                            }
                        },
                    Setters =
                        {
                            new Setter { Property = Comun.Controls.InStoriesLabel.TextColorProperty, Value = Color.Black }
                        }
                });

                // Borde
                var border = new Comun.Controls.Border
                {
                    BackgroundColor = Color.Transparent,
                    BorderColor = Color.LightGray,
                    BorderWidth = 1
                };

                // Grid con la img
                var gridImg = new Grid { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

                // Imagen
                var img = new Comun.Controls.FilterImage
                {
                    OriginalSource = filterImage.Source,
                    Filter = filterImage.Type,
                    DownsampleToViewSize = true,
                    HeightRequest = heightWidthSpace,
                    WidthRequest = heightWidthSpace,
                    Aspect = Aspect.AspectFill,
                    Margin = new Thickness(-5)
                };

                // Capa opaca sobre la imagen
                var opaque = new BoxView
                {
                    Opacity = 0.2,
                    BackgroundColor = Color.Black
                };

                // Representa la letra (inicial) del filtro
                var firstLetterFilter = new Comun.Controls.InStoriesLabel()
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.White,
                    FontSize = 25,
                    Text = filterImage.Name.Substring(0, 1).ToUpper()
                };


                // All three views share cell 0,0, so they stack in order: the filtered image, a
                // 20% black overlay, then the initial letter on top.
                gridImg.Children.Add(img, 0, 0);
                gridImg.Children.Add(opaque, 0, 0);
                gridImg.Children.Add(firstLetterFilter, 0, 0);

                #region GestureRecognizers

                // Tapping a tile passes that filter item itself to the view model's selection
                // command.
                var singleTapGesture = new TapGestureRecognizer
                {
                    Command = BindingContext.OnFilterSelectedCommand,
                    CommandParameter = filterImage
                };

                // The gesture sits on the inner grid, so only taps on the image area select a
                // filter, not taps on the name.
                gridImg.GestureRecognizers.Add(singleTapGesture);
                #endregion

                border.Content = gridImg;

                grid.Children.Add(label, 0, 0);
                grid.Children.Add(border, 0, 1);

                // Tiles are appended in the same order as BindingContext.Filters.
                FilterGallery.Children.Add(grid);
            }

        }
        #endregion  // Fin CreateComponent

        // En el caso de Android, los componentes dentro del ContenView parece que no se renderizan. 
        // De esta forma se asegura que se ha renderizado la gallery
        private async Task WaitForImageGalleryIsPaintedAsync()
        {
            // Awaiting a 1 ms delay queued on the main thread gives the UI thread a turn to
            // process pending layout before the gallery height is read.
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                await Task.Delay(1);
            });
        }

        #region Carousel Events       
        void CarouselViewControl_PositionSelected(object sender, PositionSelectedEventArgs e)
        {
            // Copies the carousel's new index to the view model; nothing happens if the sender is
            // not that control type or its binding context is another type.
            if ((sender as Comun.Controls.CarouselViewControl)?.BindingContext is ISPublishFilterPhotosViewModel publishPhotosPage)
                publishPhotosPage.CurrentPosition = e.NewValue;
        }

        void ImageTapped(object sender, EventArgs e)
        {
            // All handling of the image tap is left to the view model.
            BindingContext.OnSelectImageHandler();
        }
        #endregion  // Fin Events
    }
}
