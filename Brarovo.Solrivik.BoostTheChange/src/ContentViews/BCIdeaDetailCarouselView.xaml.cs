/*
 * A content view that wraps a carousel, exposes the inner CarouselView as Carousel, and re-raises
 * its position-change, layout-size, translate-tap and see-more events to the hosting page. Two
 * bindable properties, a selected category and a picker command, let the host pass state and
 * behaviour into the view. Both bind two-way by default.
 */
using System;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCIdeaDetailCarouselView : ContentView
    {
        public Xamarin.Forms.CarouselView Carousel { get; set; }

        public event EventHandler<PositionChangedEventArgs> PositionChanged;
        public event EventHandler StackLayoutSizeChanged;
        public event EventHandler TranslateIdeaTapped;
        public event EventHandler SeeMoreClicked;
        /// <summary>
        /// Defaults to null. Because bindings are two-way unless they say otherwise, a category set
        /// inside the view flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty SelectedCategoryProperty =
            BindableProperty.Create("SelectedCategory", typeof(CategoryItem), typeof(BCIdeaDetailCarouselView),
                null, BindingMode.TwoWay);
        public CategoryItem SelectedCategory
        {
            get => (CategoryItem)GetValue(SelectedCategoryProperty);
            set => SetValue(SelectedCategoryProperty, value);
        }

        public static readonly BindableProperty ShowPickerCommandProperty =
            BindableProperty.Create("ShowPickerCommand", typeof(ICommand), typeof(BCIdeaDetailCarouselView),
                null, BindingMode.TwoWay);
        public ICommand ShowPickerCommand
        {
            get => (ICommand)GetValue(ShowPickerCommandProperty);
            set => SetValue(ShowPickerCommandProperty, value);
        }

        public BCIdeaDetailCarouselView()
        {
            InitializeComponent();
            // This must run after InitializeComponent, which creates the named Cards element;
            // before it, Carousel would be null.
            Carousel = Cards;
        }

        /// <summary>
        /// Each internal handler re-raises its event with the original sender, so subscribers
        /// receive the inner control rather than this view. With no subscribers, the
        /// null-conditional call does nothing.
        /// </summary>
        private void PositionChangedInternal(object sender, PositionChangedEventArgs e)
        {
            PositionChanged?.Invoke(sender, e);
        }
        private void StackLayoutSizeChangedInternal(object sender, EventArgs e)
        {
            StackLayoutSizeChanged?.Invoke(sender, e);
        }
        private void TranslateIdeaTappedInternal(object sender, EventArgs e)
        {
            TranslateIdeaTapped?.Invoke(sender, e);
        }
        private void SeeMoreClickedInternal(object sender, EventArgs e)
        {
            SeeMoreClicked?.Invoke(sender, e);
        }
    }
}
