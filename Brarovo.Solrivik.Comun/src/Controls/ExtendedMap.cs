/*
 * Map control that keeps its Pins in step with a bindable collection of ExtendedPin, moves the
 * view when a target region or center is bound, and turns map events into bound commands. When
 * ItemsSource is replaced, the changing callback detaches from the old collection first. The
 * changed callback then swaps the pins and attaches to the new collection. Later additions to an
 * observable source reach Pins through the collection-changed handler. The four public methods
 * ending in FromRenderer each run their matching command only when it is set and CanExecute
 * approves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.Comun.Controls
{
	/// <summary>
	/// Preserve with AllMembers keeps the Xamarin linker from stripping members, including the
	/// static callbacks that are reached only through BindableProperty registrations.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class ExtendedMap : Map
	{
		public ExtendedMap()
		{
		}

		#region Pins

		/// <summary>
		/// Registers both callbacks: ItemsSourceChanging runs while the old value is still in
		/// place, and ItemsSourceChanged runs after the new value is stored.
		/// </summary>
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<ExtendedPin>), typeof(ExtendedMap), default(IEnumerable<ExtendedPin>), BindingMode.Default, null, ItemsSourceChanged, ItemsSourceChanging);
		public IEnumerable<ExtendedPin> ItemsSource
		{
			get { return (IEnumerable<ExtendedPin>)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		/// <summary>
		/// Detaching here, before the new value takes effect, stops later additions to the old
		/// collection from still landing in Pins.
		/// </summary>
		private static void ItemsSourceChanging(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is ExtendedMap extendedMap)
			{
				if (oldValue is INotifyCollectionChanged oldNotifyCollectionChanged)
					extendedMap.UnsubscribeToCollectionChanged(oldNotifyCollectionChanged);
			}
		}

		// When the items source has been defined
		private static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is ExtendedMap extendedMap)
			{
				// Only pins from the old source are removed, by reference, so pins put into Pins
				// by other means stay on the map.
				if (oldValue is IEnumerable<ExtendedPin> oldPins)
					foreach (ExtendedPin oldPin in oldPins)
						extendedMap.Pins.Remove(oldPin);
				if (newValue is IEnumerable<ExtendedPin> newPins)
					foreach (ExtendedPin newPin in newPins)
						extendedMap.Pins.Add(newPin);
				// A plain list is copied into Pins once. Only a source that raises
				// CollectionChanged, such as an ObservableCollection, keeps updating the map
				// afterwards.
				if (newValue is INotifyCollectionChanged newNotifyCollectionChanged)
					extendedMap.SubscribeToCollectionChanged(newNotifyCollectionChanged);
			}
		}

		/// <summary>
		/// Subscribes to collection changed.
		/// </summary>
		/// <param name="source">collection to observe.</param>
		void SubscribeToCollectionChanged(INotifyCollectionChanged source)
		{
			source.CollectionChanged += ItemsSourceCollectionChanged;
		}

		void UnsubscribeToCollectionChanged(INotifyCollectionChanged source)
		{
			source.CollectionChanged -= ItemsSourceCollectionChanged;
		}

		/// <summary>
		/// When source collection has changed. Handles addition.
		/// </summary>
		void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only Add is acted on, so removals, replacements, moves and resets in the source
			// leave Pins as they are.
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Each new item is cast to ExtendedPin, so adding any other type to the source
					// throws InvalidCastException here.
					foreach (ExtendedPin extendedPin in e.NewItems.Cast<ExtendedPin>())
					{
						Pins.Add(extendedPin);
					}
					break;
			}
		}

		#endregion

		#region VisibleRegion definition

		public static readonly BindableProperty NewVisibleRegionProperty =
			  BindableProperty.Create(nameof(NewVisibleRegion), typeof(MapSpan), typeof(ExtendedMap), default(MapSpan), BindingMode.Default, propertyChanged: NewVisibleRegionPropertyChanged);
		public MapSpan NewVisibleRegion
		{
			get { return (MapSpan)GetValue(NewVisibleRegionProperty); }
			set { SetValue(NewVisibleRegionProperty, value); }
		}

		private static void NewVisibleRegionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// The type test also filters out null, so clearing NewVisibleRegion leaves the map
			// where it is.
			if (bindable is ExtendedMap map && newValue is MapSpan)
			{
				map.MoveToRegion((MapSpan)newValue);
			}
		}


		public static readonly BindableProperty CenterProperty =
			  BindableProperty.Create(nameof(Center), typeof(Position), typeof(ExtendedMap), default(Position), BindingMode.Default, propertyChanged: CenterPropertyChanged);
		public Position Center
		{
			get { return (Position)GetValue(CenterProperty); }
			set { SetValue(CenterProperty, value); }
		}

		private static void CenterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is ExtendedMap extMap && newValue is Position)
			{
				var position = (Position)newValue;
				// The null-conditional comparison is false when VisibleRegion is null, so the 5 km
				// default applies then too. For example, a 12 km radius is kept, while a 3 km
				// radius or no region yet becomes 5 km.
				Distance visibleRegionDistance = extMap.VisibleRegion?.Radius.Kilometers > 5 ? extMap.VisibleRegion.Radius // Maintain visible region
															: Distance.FromKilometers(5); // Set default visible region

				extMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, visibleRegionDistance));
			}
		}
		#endregion

		#region Selected pin options

		public static readonly BindableProperty AutoDeselectPointProperty =
			  BindableProperty.Create(nameof(AutoDeselectPoint), typeof(bool), typeof(ExtendedMap), false, BindingMode.Default);
		public bool AutoDeselectPoint
		{
			get { return (bool)GetValue(AutoDeselectPointProperty); }
			set { SetValue(AutoDeselectPointProperty, value); }
		}

		#endregion

		#region Commands

		/// <summary>
		/// Command for when some pin is tapped
		/// </summary>
		public static readonly BindableProperty PinTappedCommandProperty =
			  BindableProperty.Create(nameof(PinTappedCommand), typeof(ICommand), typeof(ExtendedMap), default(ICommand), BindingMode.OneWay);
		public ICommand PinTappedCommand
		{
			get { return (ICommand)GetValue(PinTappedCommandProperty); }
			set { SetValue(PinTappedCommandProperty, value); }
		}

		/// <summary>
		/// Command for when map region has changed
		/// </summary>
		public static readonly BindableProperty RegionChangedCommandProperty =
			  BindableProperty.Create(nameof(RegionChangedCommand), typeof(ICommand), typeof(ExtendedMap), default(ICommand), BindingMode.OneWay);
		public ICommand RegionChangedCommand
		{
			get { return (ICommand)GetValue(RegionChangedCommandProperty); }
			set { SetValue(RegionChangedCommandProperty, value); }
		}

		/// <summary>
		/// Command for when map is tapped
		/// </summary>
		public static readonly BindableProperty MapTappedCommandProperty =
			  BindableProperty.Create(nameof(MapTappedCommand), typeof(ICommand), typeof(ExtendedMap), default(ICommand), BindingMode.OneWay);
		public ICommand MapTappedCommand
		{
			get { return (ICommand)GetValue(MapTappedCommandProperty); }
			set { SetValue(MapTappedCommandProperty, value); }
		}

		/// <summary>
		/// Command for when map is ready
		/// </summary>
		public static readonly BindableProperty MapReadyCommandProperty =
			  BindableProperty.Create(nameof(MapReadyCommand), typeof(ICommand), typeof(ExtendedMap), default(ICommand), BindingMode.OneWay);
		public ICommand MapReadyCommand
		{
			get { return (ICommand)GetValue(MapReadyCommandProperty); }
			set { SetValue(MapReadyCommandProperty, value); }
		}

		#endregion

		#region renderer callers

		public void OnPinTappedFromRenderer(ExtendedPin pin)
		{
			if (PinTappedCommand != null && PinTappedCommand.CanExecute(pin))
			{
				PinTappedCommand.Execute(pin);
			}
		}

		public void OnRegionChangedFromRenderer()
		{
			// Passes the current VisibleRegion as the parameter, and does nothing before the map
			// has a region.
			if (VisibleRegion != null && RegionChangedCommand != null && RegionChangedCommand.CanExecute(VisibleRegion))
			{
				RegionChangedCommand.Execute(VisibleRegion);
			}
		}

		public void OnMapTappedFromRenderer()
		{
			// Map taps and map ready pass the map itself as the command parameter, unlike pin
			// taps, which pass the tapped pin.
			if (MapTappedCommand != null && MapTappedCommand.CanExecute(this))
			{
				MapTappedCommand.Execute(this);
			}
		}

		public void OnMapReadyFromRenderer()
		{
			if (MapReadyCommand != null && MapReadyCommand.CanExecute(this))
			{
				MapReadyCommand.Execute(this);
			}
		}

		#endregion
	}
}
