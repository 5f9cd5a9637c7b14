/*
 * Wraps a XAML-compiled carousel so a containing page can bind a project item, reach the carousel
 * directly and subscribe to four events that the view re-raises from its private handlers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BCParticipationDetailCarouselView : ContentView
	{
		public Xamarin.Forms.CarouselView Carousel { get; set; }

		/// <summary>
		/// Backing store for ProjectItem, so the value can be data-bound and not only set in code.
		/// </summary>
		public static readonly BindableProperty ProjectItemProperty = BindableProperty.Create(nameof(ProjectItem), typeof(Model.BCProjectItem), typeof(BCParticipationDetailCarouselView));
		public Model.BCProjectItem ProjectItem
		{
			get => (Model.BCProjectItem)GetValue(ProjectItemProperty);
			set => SetValue(ProjectItemProperty, value);
		}

		public event EventHandler<PositionChangedEventArgs> PositionChanged;
		/// <summary>
		/// Forwards the event with its original sender, so subscribers see the element that raised
		/// it; with no subscribers the null-conditional call does nothing.
		/// </summary>
		void PositionChangedInternal(object sender, PositionChangedEventArgs e) => PositionChanged?.Invoke(sender, e);

		public event EventHandler SeeMoreDescriptionClicked;
		void SeeMoreDescriptionClickedInternal(object sender, EventArgs e) => SeeMoreDescriptionClicked?.Invoke(sender, e);

		public event EventHandler StackLayoutSizeChanged;
		void StackLayoutSizeChangedInternal(object sender, EventArgs e) => StackLayoutSizeChanged?.Invoke(sender, e);

		public event EventHandler TranslateEvidenceTapped;
		void TranslateEvidenceTappedInternal(object sender, EventArgs e) => TranslateEvidenceTapped?.Invoke(sender, e);

		public BCParticipationDetailCarouselView()
        {
			InitializeComponent();
			// Must follow InitializeComponent, which assigns the named Cards element; before that
			// call Cards is still null.
			Carousel = Cards;
		}
    }
}
