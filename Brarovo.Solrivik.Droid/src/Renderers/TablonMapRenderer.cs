/*
 * Hosts the shared TablonMap in a Google Map on Android. When a new element is attached, the
 * renderer requests the native GoogleMap with itself as callback. OnMapReady then stores the map,
 * forwards clicks to the element's OnTap as a position, adds a marker per pin and centers the
 * camera on the first pin. Only after location permission is confirmed does it run the base
 * renderer's own private map setup through reflection. Parents are told not to intercept touches,
 * so the map keeps its gestures.
 */
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Brarovo.Solrivik.Droid;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using System;
using Android.Content;
using System.Linq;
using MapView = Xamarin.Forms.Maps.Android.MapRenderer;
using Android.Views;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class TablonMapRenderer : MapView, IOnMapReadyCallback
    {
        GoogleMap _map;
        TablonMap _customMap;

        private readonly IPlatformService platformService = DependencyService.Get<IPlatformService>();

        /// <summary>
        /// Being async void, the permission check finishes after this method has returned, so the
        /// base setup runs after the markers and camera are placed.
        /// </summary>
        public async void OnMapReady(GoogleMap googleMap)
        {
            _map = googleMap;
            if(_map != null)
            {
                _map.MapClick += googleMap_MapClick;
                this.ConfigureMap();
            }
            bool enableLocation = await platformService.CheckLocationPermissions();
            if (enableLocation)
            {
                this.InvokeOnMapReadyBaseClassHack(googleMap);
            }         
        }


        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            // Any exception from the base call, the cast or GetMapAsync is caught and ignored,
            // leaving the map without this renderer's setup.
            try
            {

                // OnMapReady subscribes again each time the map is delivered, so unsubscribing
                // first avoids a second handler on the same map.
                if (this._map != null)
                {
                    this._map.MapClick -= googleMap_MapClick;
                }

                base.OnElementChanged(e);

                if (e.NewElement != null)
                {
                    this._customMap = (TablonMap)e.NewElement;
                    // Passing this renderer as the callback routes readiness to OnMapReady above.
                    Control.GetMapAsync(this);
                }
            }
            catch
            {
                // Do nothing
            }

        }

        /// <summary>
        /// Element is cast to TablonMap, so only that control type can be hosted.
        /// </summary>
        void googleMap_MapClick(object sender, GoogleMap.MapClickEventArgs e)
        {
            ((TablonMap)Element).OnTap(new global::Xamarin.Forms.Maps.Position(e.Point.Latitude, e.Point.Longitude));
        }
        
        private void ConfigureMap()
        {
           
            // With no pins, no markers are added and the camera stays wherever the base map puts
            // it.
            if (_customMap.Pins.Count > 0)
            {

                foreach (var position in _customMap.Pins)
                {
                    var pin = position.Position;
                    var marker = new MarkerOptions();
                    marker.SetPosition(new LatLng(pin.Latitude, pin.Longitude));
                    Marker currentMarker  =  this._map.AddMarker(marker);
                }

                // Count was checked above, so the first pin exists; the camera targets it at zoom
                // level 17.
                var coorMap = _customMap.Pins.FirstOrDefault().Position;

                var builder = CameraPosition.InvokeBuilder();
                builder.Target(new LatLng(coorMap.Latitude, coorMap.Longitude));
                builder.Zoom(17);

                CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(builder.Build());
                this._map.MoveCamera(cameraUpdate);

            }             
            
        }

        /// <summary>
        /// Searches only the members declared on MapRenderer for a private, final instance method
        /// named OnMapReady or ending in .OnMapReady, which is how an explicit interface
        /// implementation is named, then invokes it with the map. If none matches, the base setup
        /// is skipped without error.
        /// </summary>
        private void InvokeOnMapReadyBaseClassHack(GoogleMap googleMap)
        {
            System.Reflection.MethodInfo method = null;
            Type t = typeof(MapView);
            foreach (var m in t.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
            {
                if (m.IsFinal
                    && m.IsPrivate)
                {
                    if (String.Equals(m.Name, "OnMapReady", StringComparison.Ordinal))
                    {
                        method = m;
                        break;
                    }
                    else if (m.Name.EndsWith(".OnMapReady", StringComparison.Ordinal))
                    {
                        method = m;
                        break;
                    }
                }
            }

            if (method != null)
            {
                method.Invoke(this, new object[] { googleMap });
            }
        }
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // Asking the parent on every intercept check keeps scrolling containers from taking
            // the map's pan and zoom gestures.
            this.Parent.RequestDisallowInterceptTouchEvent(true);
            return base.OnInterceptTouchEvent(ev);
        }

    }
}
