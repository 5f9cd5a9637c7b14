/*
 * Runs a row of selectable sections in a scroll view. A tap moves the IsSelected flag from the old
 * item to the tapped one, then passes that item to SectionChangedCommand. The tap handler reads
 * its items from SectionsBindableStackLayout.ItemsSource, not from SACollectionSectionItems.
 * ScrollTo moves the scroll view from code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SACollectionSectionView : Grid
    {

		public IList<SACollectionSectionItem> SACollectionSectionItems
		{
			get { return (IList<SACollectionSectionItem>)GetValue(SACollectionSectionItemsProperty); }
			set { SetValue(SACollectionSectionItemsProperty, value); }
		}
		public static readonly BindableProperty SACollectionSectionItemsProperty =
		  BindableProperty.Create(propertyName: nameof(SACollectionSectionItems),
											returnType: typeof(IList<SACollectionSectionItem>),
											declaringType: typeof(SACollectionSectionView));

		public ICommand SectionChangedCommand
		{
			get { return (ICommand)GetValue(SectionChangedCommandProperty); }
			set { SetValue(SectionChangedCommandProperty, value); }
		}
		public static readonly BindableProperty SectionChangedCommandProperty =
		  BindableProperty.Create(propertyName: nameof(SectionChangedCommand),
											returnType: typeof(ICommand),
											declaringType: typeof(SACollectionSectionView));



		public SACollectionSectionView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns early if the sender isn't a View, its BindingContext isn't a
		/// SACollectionSectionItem, or ItemsSource isn't an enumerable of them. Tapping the
		/// selected item does nothing, so the command runs only on a change.
		/// </summary>
		void OnSectionTapped(object sender, EventArgs e)
		{
			var eventSender = sender as View;
			if (eventSender == null) return;
			var newSelectedItem = eventSender.BindingContext as SACollectionSectionItem;
			if (newSelectedItem == null) return;
			var selectedItems = SectionsBindableStackLayout.ItemsSource as IEnumerable<SACollectionSectionItem>;
			if (selectedItems == null) return;
			// Only the first selected item is cleared, so at most one item should have IsSelected
			// set.
			var oldSelectedItem = selectedItems.FirstOrDefault(s => s.IsSelected);
			if(oldSelectedItem != newSelectedItem)
			{
				if (oldSelectedItem != null) oldSelectedItem.IsSelected = false;
				newSelectedItem.IsSelected = true;
				if (SectionChangedCommand != null
					&& SectionChangedCommand.CanExecute(newSelectedItem))
					SectionChangedCommand.Execute(newSelectedItem);
			}
		}

		/// <summary>
		/// Queues the scroll on the main thread and returns at once. The scroll is not animated and
		/// the vertical offset stays 0.
		/// </summary>
		public void ScrollTo(double scrollX)
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				await HorizontalScrollView.ScrollToAsync(scrollX, 0, false);
			});
		}
	}
}
