/*
 * Moves the selection in a bound list of travel sections when one is tapped and tells the owning
 * view through commands. The tap handler clears the currently selected item, marks the tapped one,
 * and runs SectionChangedCommand only when the selection actually moved. SectionTappedCommand then
 * runs on every tap, including a tap on the already selected item. Both commands receive the
 * tapped item and are skipped when null or when CanExecute refuses.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
	public partial class SectionsView : BindableStackLayout
	{
		public static readonly BindableProperty SectionTappedCommandProperty = BindableProperty.Create("SectionTappedCommand", typeof(ICommand), typeof(SectionsView), default(ICommand), BindingMode.TwoWay);
		public static readonly BindableProperty SectionChangedCommandProperty = BindableProperty.Create("SectionChangedCommand", typeof(ICommand), typeof(SectionsView), default(ICommand), BindingMode.TwoWay);
		public static readonly BindableProperty HighlightSelectedSectionProperty = BindableProperty.Create("HighlightSelectedSection", typeof(bool), typeof(SectionsView), false, BindingMode.TwoWay);

		public ICommand SectionTappedCommand
		{
			get => (ICommand)GetValue(SectionTappedCommandProperty);
			set => SetValue(SectionTappedCommandProperty, value);
		}

		public ICommand SectionChangedCommand
		{
			get => (ICommand)GetValue(SectionChangedCommandProperty);
			set => SetValue(SectionChangedCommandProperty, value);
		}
		public bool HighlightSelectedSection
		{
			get => (bool)GetValue(HighlightSelectedSectionProperty);
			set => SetValue(HighlightSelectedSectionProperty, value);
		}

		public SectionsView()
		{
			InitializeComponent();
		}

		void OnSectionTapped(object sender, EventArgs e)
		{
			// Taps are ignored unless they come from a Grid bound to a TravelInSectionItem and
			// ItemsSource is a sequence of those items.
			if (sender is Grid grid && grid.BindingContext is TravelInSectionItem item)
			{
				if (ItemsSource is System.Collections.Generic.IEnumerable<TravelInSectionItem> source)
				{
					// Only the first selected item is cleared, so the selection stays single only
					// while at most one item starts out selected.
					var prevItem = source.FirstOrDefault(s => s.IsSelected);
					if (prevItem != item)
					{
						if (prevItem != null)
						{
							prevItem.IsSelected = false;
						}
						item.IsSelected = true;
						if (SectionChangedCommand != null && SectionChangedCommand.CanExecute(item))
						{
							SectionChangedCommand.Execute(item);
						}
					}
					if (SectionTappedCommand != null && SectionTappedCommand.CanExecute(item))
					{
						SectionTappedCommand.Execute(item);
					}
				}
			}
		}
	}
}
