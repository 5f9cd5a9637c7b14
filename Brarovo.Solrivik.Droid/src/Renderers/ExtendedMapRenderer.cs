/*
 * Extends the Google map renderer with pins that carry their own drawable icons, a highlight icon
 * for the tapped pin, and notifications back to the map element. Once the native map is ready, the
 * renderer tells the element and hooks camera, marker and map taps. A marker tap restores the
 * previous marker's normal icon, finds the pin by coordinates, swaps in its highlight image and
 * reports the pin. A tap on empty map restores the normal icon and reports the tap.
 */
namespace Brarovo.Solrivik.Droid.Renderers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Android.Content;
    using Android.Gms.Maps;
    using Android.Gms.Maps.Model;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Views;
    using Comun.Utils;
    using Brarovo.Solrivik.Comun.Controls;
    using Xamarin.Forms;
    using Xamarin.Forms.Maps;
    using Xamarin.Forms.Maps.Android;
    using Xamarin.Forms.Platform.Android;
    using Color = Android.Graphics.Color;
    using Size = Android.Util.Size;

    public class ExtendedMapRenderer : MapRenderer, IOnMapReadyCallback
    {
        /// <summary>
        /// Pin and native marker last given the highlight icon; replaced on each marker tap, and
        /// left in place by a map tap, which only restores the normal icon.
        /// </summary>
        private Tuple<ExtendedPin, Marker> selectedItem;

        private ExtendedMap ExtendedMap
        {
            get
            {
                return (ExtendedMap)this.Element;
            }
        }

        private IList<ExtendedPin> ExtendedPins
        {
            get
            {
                // Builds a new list on each read; it is empty when no element is attached, and
                // Cast throws if any pin is not an ExtendedPin.
                return this.ExtendedMap?.Cast<ExtendedPin>().ToList() ?? new List<ExtendedPin>();
            }
        }

        public ExtendedMapRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);

            // Handlers come off the native map only when a previous element is being replaced;
            // they are added in OnMapReady.
            if (e?.OldElement != null)
            {
                this.UnsubscribeToEvents();
            }
        }

        protected override void OnMapReady(GoogleMap map)
        {
            // Base runs first so NativeMap is available before the element is told and the
            // handlers are attached.
            base.OnMapReady(map);

            this.ExtendedMap?.OnMapReadyFromRenderer();

            this.SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            this.NativeMap.CameraChange += this.OnMapCameraChanged;
            this.NativeMap.MarkerClick += this.OnMarkerClicked;
            this.NativeMap.MapClick += this.OnMapClick;
        }

        private void UnsubscribeToEvents()
        {
            this.NativeMap.CameraChange -= this.OnMapCameraChanged;
            this.NativeMap.MarkerClick -= this.OnMarkerClicked;
            this.NativeMap.MapClick -= this.OnMapClick;
        }

        /// <summary>
        /// The casts assume every pin is an ExtendedPin; a null pin yields options with no position
        /// or icon.
        /// </summary>
        protected override MarkerOptions CreateMarker(Pin pin)
        {
            MarkerOptions marker = new MarkerOptions();

            if (pin != null)
            {
                marker.SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude));
                marker.SetIcon(this.GetMarkerIcon(((ExtendedPin)pin).Image, ((ExtendedPin)pin).IconSize));
                // Ancla el marcador por la base y centrado horizontalmente: el extremo inferior del
                // pin queda sobre la coordenada y no sobre el centro de la imagen.
                marker.Anchor(0.5f, 1f);
            }

            return marker;
        }

        private void OnMapCameraChanged(object sender, GoogleMap.CameraChangeEventArgs e)
        {
            this.ExtendedMap?.OnRegionChangedFromRenderer();
        }

        private void OnMarkerClicked(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            this.DeselectCurrentMarker();

            // The pin is null when no pin matches the marker's coordinates; then no highlight is
            // set and null is reported to the element.
            ExtendedPin pin = this.GetAssociatedPin(e.Marker);
            this.selectedItem = new Tuple<ExtendedPin, Marker>(pin, e.Marker);
            this.SelectCurrentMarker();
            this.ExtendedMap?.OnPinTappedFromRenderer(pin);
        }

        private void OnMapClick(object sender, GoogleMap.MapClickEventArgs e)
        {
            this.DeselectCurrentMarker();

            this.ExtendedMap?.OnMapTappedFromRenderer();
        }

        private void DeselectCurrentMarker()
        {
            if (this.selectedItem != null && this.selectedItem.Item1 != null && this.selectedItem.Item2 != null)
            {
                this.selectedItem.Item2.SetIcon(this.GetMarkerIcon(this.selectedItem.Item1.Image, this.selectedItem.Item1.IconSize));
            }
        }

        private void SelectCurrentMarker()
        {
            if (this.selectedItem != null && this.selectedItem.Item1 != null && this.selectedItem.Item2 != null)
            {
                this.selectedItem.Item2.SetIcon(this.GetMarkerIcon(this.selectedItem.Item1.HighlightImage, this.selectedItem.Item1.IconSize));
            }
        }

        private ExtendedPin GetAssociatedPin(Marker marker)
        {
            // Markers are matched to pins by coordinates with a tolerance of 1e-05 passed to
            // DoubleEquals, so when two pins share a spot the first in the list wins.
            return this.ExtendedPins.FirstOrDefault(x => this.IsSamePosition(x.Position, marker.Position));
        }

        private bool IsSamePosition(Position position, LatLng latLng)
        {
            return latLng != null && position.Latitude.DoubleEquals(latLng.Latitude, 1e-05) && position.Longitude.DoubleEquals(latLng.Longitude, 1e-05);
        }

        private BitmapDescriptor GetMarkerIcon(string asset, int iconSize)
        {
            if (!string.IsNullOrEmpty(asset))
            {
                // A size of 0 means a 128-pixel square; any other value sets both width and
                // height, so non-square images are stretched.
                var bitmapSize = iconSize == 0 ? 128 : iconSize;
                // GetIdentifier returns 0 for an unknown drawable name, and a drawable that is not
                // a bitmap also leaves the bitmap null, so both cases return a null icon.
                int resourceID = this.Context.Resources.GetIdentifier(asset, "drawable", this.Context.PackageName);
                Bitmap bitmapInicial = resourceID == 0 ? null : (this.Context.GetDrawable(resourceID) as BitmapDrawable)?.Bitmap;
                if (bitmapInicial == null)
                {
                    return null;
                }

                var bitmap = Bitmap.CreateScaledBitmap(bitmapInicial, bitmapSize, bitmapSize, false);
                return BitmapDescriptorFactory.FromBitmap(bitmap);
            }

            return null;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // Keeps parent views such as scroll containers from taking over the touch stream, so
            // drags pan the map.
            this.Parent.RequestDisallowInterceptTouchEvent(true);
            return base.OnInterceptTouchEvent(ev);
        }
    }
}
