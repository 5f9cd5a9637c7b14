/*
 * Wraps a vertically scrolling carousel whose inner view depends on the platform: on Android a
 * Xamarin.Forms CarouselView, on every other platform an InetCarouselViewControl. The constructor
 * builds that one view, stores it in MainCarouselView and places it in a Grid as Content. The
 * three bindable properties keep no state for the inner view; their change callbacks copy each new
 * value onto the stored view. So the platform test in every callback has to match the one in the
 * constructor. On both platforms the load-more command is set to be reached three items from the
 * end.
 */
using System.Collections;
using System.Windows.Input;
using CarouselView.FormsPlugin.Abstractions;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// CarouselView with Vertical orientation
    /// 
    /// Android:
    /// CarouselView
    /// 
    /// iOS:
    /// InetCarouselViewControl (similar to CarouselView)
    /// </summary>
    public class VerticalCarousel : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(VerticalCarousel), null, BindingMode.OneWay, null, SetItemsSource);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(VerticalCarousel), null, BindingMode.OneWay, null, SetTemplate);
        
        public static readonly BindableProperty LoadMoreItemsCommandProperty =
            BindableProperty.Create("LoadMoreItemsCommand", typeof(ICommand), typeof(VerticalCarousel), null, BindingMode.OneWay, null, SetLoadMoreItemsCommand);

        /// <summary>
        /// Typed as object so one field can hold either inner view; each callback casts it back
        /// using the same platform test that chose it in the constructor.
        /// </summary>
        private object MainCarouselView;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(VerticalCarousel.ItemsSourceProperty);
            set => SetValue(VerticalCarousel.ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(VerticalCarousel.ItemTemplateProperty);
            set => SetValue(VerticalCarousel.ItemTemplateProperty, value);
        }

        public ICommand LoadMoreItemsCommand
        {
            get => (ICommand)GetValue(VerticalCarousel.LoadMoreItemsCommandProperty);
            set => SetValue(VerticalCarousel.LoadMoreItemsCommandProperty, value);
        }

        public VerticalCarousel()
        {
            // Android path: a vertical linear layout with no item spacing and MandatorySingle
            // snapping, so a swipe settles on one item at a time.
            if (Device.RuntimePlatform == Device.Android)
            {
                Xamarin.Forms.CarouselView androidView = new Xamarin.Forms.CarouselView();
                // The background follows the app resource under this key and updates if that
                // resource is replaced at runtime.
                androidView.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent40");
                // RemainingItemsThresholdReachedCommand runs once scrolling comes within three
                // items of the end of ItemsSource.
                androidView.RemainingItemsThreshold = 3;
                androidView.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    ItemSpacing = 0,
                    SnapPointsType = SnapPointsType.MandatorySingle
                };

                this.MainCarouselView = androidView; //Used for binding
                var grid = new Grid();
                grid.Children.Add(androidView);
                this.Content = grid;
            }
            else
            {
                // Counterpart of the Android threshold: the offset of 3 sets where
                // PositionToLoadMoreItemsReachedCommand is reached.
                InetCarouselViewControl iosView = new InetCarouselViewControl
                {
                    PositionOffsetToLoadMoreItems = 3,
                    Orientation = CarouselViewOrientation.Vertical
                };
                iosView.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent40");

                this.MainCarouselView = iosView; //Used for binding
                var grid = new Grid();
                grid.Children.Add(iosView);
                this.Content = grid;
            }
        }

        //Binding Context/Methods
        private static void SetItemsSource(BindableObject bindable, object oldValue, object newValue)
        {
            // Runs only when the bound value changes; a value that is not an IEnumerable becomes
            // null through the as cast.
            if (Device.RuntimePlatform == Device.Android)
                ((bindable as VerticalCarousel).MainCarouselView as Xamarin.Forms.CarouselView).ItemsSource = newValue as IEnumerable; //Binding Context
            else
                ((bindable as VerticalCarousel).MainCarouselView as InetCarouselViewControl).ItemsSource = newValue as IEnumerable; //Binding Context
        }

        private static void SetTemplate(BindableObject bindable, object oldValue, object newValue)
        {
            if (Device.RuntimePlatform == Device.Android)
                ((bindable as VerticalCarousel).MainCarouselView as Xamarin.Forms.CarouselView).ItemTemplate = newValue as DataTemplate; //Binding Context
            else
                ((bindable as VerticalCarousel).MainCarouselView as InetCarouselViewControl).ItemTemplate = newValue as DataTemplate; //Binding Context
        }

        /// <summary>
        /// Routes one ICommand to whichever load-more command the inner view exposes, so bindings
        /// do not need to know the platform.
        /// </summary>
        private static void SetLoadMoreItemsCommand(BindableObject bindable, object oldValue, object newValue)
        {
            if (Device.RuntimePlatform == Device.Android)
                ((bindable as VerticalCarousel).MainCarouselView as Xamarin.Forms.CarouselView).RemainingItemsThresholdReachedCommand = newValue as ICommand;
            else
                ((bindable as VerticalCarousel).MainCarouselView as InetCarouselViewControl).PositionToLoadMoreItemsReachedCommand = newValue as ICommand;
        }
    }
}
