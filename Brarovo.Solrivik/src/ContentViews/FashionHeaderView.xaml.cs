/*
 * Drives a Xamarin.Forms horizontal section header bound to a FashionHeaderItem and an optional
 * command. Scrolling writes the offset back into the bound item, and ScrollTo restores an offset
 * without animation. Tapping a section moves the selection flag to it and runs the command only
 * when the selection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FashionHeaderView : Grid
	{
		public static readonly BindableProperty FashionHeaderItemProperty =
					BindableProperty.Create(nameof(FashionHeaderItem), typeof(FashionHeaderItem), typeof(FashionHeaderView), defaultBindingMode: BindingMode.OneWay, defaultValue: default(FashionHeaderItem));

		public static readonly BindableProperty SectionChangedCommandProperty =
					BindableProperty.Create(nameof(SectionChangedCommand), typeof(ICommand), typeof(FashionHeaderView), defaultBindingMode: BindingMode.OneWay, defaultValue: default(ICommand));

		public FashionHeaderItem FashionHeaderItem { get => (FashionHeaderItem)GetValue(FashionHeaderItemProperty); set => SetValue(FashionHeaderItemProperty, value); }
		public ICommand SectionChangedCommand { get => (ICommand)GetValue(SectionChangedCommandProperty); set => SetValue(SectionChangedCommandProperty, value); }

		public FashionHeaderView()
		{
			InitializeComponent();
		}

		private void OnScrolled(object sender, ScrolledEventArgs e)
		{
			// Scroll events are dropped until an item is bound.
			if (FashionHeaderItem != null)
				FashionHeaderItem.CurrentScrollX = e.ScrollX;
		}

		public void ScrollTo(double scrollX)
		{
			// The scroll is queued on the main thread, so it may happen after ScrollTo returns.
			Device.BeginInvokeOnMainThread(async () =>
			{
				await HorizontalScrollView.ScrollToAsync(scrollX, 0, animated: false);
			});
		}

		private void OnSectionTapped(object sender, EventArgs e)
		{
			if (sender is View view)
			{
				if (view.BindingContext is FashionSectionItem sectionSelected)
				{
					// Taps do nothing unless the items source is a sequence of FashionSectionItem.
					var sections = SectionsBindableStackLayout.ItemsSource as IEnumerable<FashionSectionItem>;
					if (sections != null)
					{
						var sectionPreviousSelected = sections.FirstOrDefault(s => s.IsSelected);
						// Tapping the already selected section stops here, so the command does not
						// run again.
						if (sectionPreviousSelected != sectionSelected)
						{
							if (sectionPreviousSelected != null)
								sectionPreviousSelected.IsSelected = false;

							sectionSelected.IsSelected = true;

							// If the command is null or refuses, the new selection still stays
							// applied.
							if (SectionChangedCommand != null && SectionChangedCommand.CanExecute(sectionSelected))
							{
								SectionChangedCommand.Execute(sectionSelected);
							}
						}
					}
				}
			}
		}
	}
}
