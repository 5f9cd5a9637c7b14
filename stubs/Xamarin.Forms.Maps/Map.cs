// Stand-in for Xamarin.Forms.Maps (not served here): Map, a view that holds its pins and the region it shows.
using System;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public enum MapType
    {
        Street
    }

    // An element of its map (its Parent), as in Xamarin.Forms.Maps.
    public class Pin : Element
    {
        public Position Position { get; set; }

        public string Label { get; set; }
    }

    /// <summary>
    /// There is no map renderer: MoveToRegion sets VisibleRegion at once (raising PropertyChanged
    /// for it), as a map does when its move has finished.
    /// </summary>
    public class Map : View
    {
        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        private MapSpan visibleRegion;

        public Map()
        {
            Pins.CollectionChanged += (sender, e) =>
            {
                foreach (Pin pin in e.NewItems ?? new Pin[0])
                {
                    pin.Parent = this;
                }
            };
        }

        public Map(MapSpan region) : this()
        {
            MoveToRegion(region);
        }

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public MapSpan VisibleRegion
        {
            get => visibleRegion;
            private set
            {
                visibleRegion = value;
                OnPropertyChanged();
            }
        }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
        }
    }
}
