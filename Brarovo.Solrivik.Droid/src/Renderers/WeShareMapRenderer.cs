using Android.App;
using Android.Content;
using Android.Locations;
using Android.Widget;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Brarovo.Solrivik.Droid;
using Brarovo.Solrivik.Droid.Renderers;
using Android.Runtime;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Xamarin.Forms.Maps;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Graphics;
using Android.OS;

[assembly: ExportRenderer(typeof(WeShareMap), typeof(WeShareMapRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
	/// <summary>
	/// Renderer en Android para los Mapas
	/// </summary>
	public class WeShareMapRenderer : MapRenderer, GoogleMap.IInfoWindowAdapter
	{
        /// <summary>
        /// Set in OnElementChanged, which must run before OnMapReady for the route to be drawn.
        /// </summary>
        private WeShareMap formsMap;
		private GoogleMap _map;
		private List<Position> routeCoordinates;
		private string markerRouteId = null;

        /// <summary>
        /// Crear un nuevo objeto de tipo WeShareMapRenderer
        /// </summary>
        /// <param name="context"></param>
        public WeShareMapRenderer (Context context) : base (context)
		{
		}

		/// <summary>
		/// Returning null keeps the default info window frame, so Google Maps then asks
		/// GetInfoContents for the inner view.
		/// </summary>
		public Android.Views.View GetInfoWindow(Marker marker)
		{
			return null;
		}

		public Android.Views.View GetInfoContents(Marker marker)
		{
			// Only the central route marker gets the custom duration and distance view; returning
			// null gives every other marker the default contents.
			if (markerRouteId == marker.Id)
			{
				var inflater = Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater;
				// Both Title (duration) and Snippet (distance) must be present, or the default
				// contents are used.
				if (inflater != null && !string.IsNullOrWhiteSpace(marker.Title) && !string.IsNullOrWhiteSpace(marker.Snippet))
				{
					Android.Views.View view;

					view = inflater.Inflate(Resource.Layout.PinMarkerRuta, null);
					
					var textoDuracion = view.FindViewById<TextView>(Resource.Id.txtDuracionRuta);
					var textoDistancia = view.FindViewById<TextView>(Resource.Id.txtDistanciaRuta);
					if (textoDuracion != null)
					{
						textoDuracion.Text = marker.Title;
					}

					if (textoDistancia != null)
					{
						textoDistancia.Text = marker.Snippet;
					}
					return view;
				}
			}
			return null;
		}
	
		/// <summary>
		/// Callback que se produce cuando el mapa se ha cargado
		/// </summary>
		/// <param name="map"></param>
		protected override void OnMapReady(GoogleMap map)
		{
			_map = map;
			base.OnMapReady(_map);
			// With no coordinates, neither the route, its markers nor the toolbar and zoom changes
			// are applied.
			if (routeCoordinates != null && routeCoordinates.Any())
			{
				// Dibujar la ruta
				PolylineOptions routeLine = new PolylineOptions();
				// ARGB value: alpha 0x66 (about 40% opacity) over pure blue.
				routeLine.InvokeColor(0x660000FF);
				routeLine.InvokeWidth(5);
				routeLine.InvokeStartCap(new RoundCap());
				routeLine.InvokeEndCap(new RoundCap());
				foreach (var position in routeCoordinates)
				{
					routeLine.Add(new LatLng(position.Latitude, position.Longitude));
				}
				var polyline = NativeMap.AddPolyline(routeLine);
				// The adapter is registered before the route marker is added, so its info window
				// uses the custom contents.
				_map.SetInfoWindowAdapter(this);

				// El marker central de la ruta
				var markerRuta = new MarkerOptions();
				// Integer division picks the middle point: 5 points give index 2, and 4 points
				// also give index 2.
				markerRuta.SetPosition(new LatLng(routeCoordinates[routeCoordinates.Count / 2].Latitude, routeCoordinates[routeCoordinates.Count / 2].Longitude));
				markerRuta.SetTitle(formsMap.RouteDuration);
				markerRuta.SetSnippet(formsMap.RouteDistance);
				// Anchors the icon at its top centre over the midpoint.
				markerRuta.Anchor(0.5f, 0f);
				// A fully transparent icon hides the pin while its info window can still be shown.
				markerRuta.SetAlpha(0f);
				var markerRutaNativo = _map.AddMarker(markerRuta);
				// Stored so GetInfoContents can recognise this marker by id.
				markerRouteId = markerRutaNativo.Id;
				// Google Maps shows only one info window at a time, so this one stays open until
				// another marker is tapped.
				markerRutaNativo.ShowInfoWindow();

				// El marker de inicio de la ruta
				MarkerOptions markerRutaInicio = new MarkerOptions();
				markerRutaInicio.SetPosition(new LatLng(formsMap.RouteStartLocation.Latitude, formsMap.RouteStartLocation.Longitude));
				markerRutaInicio.SetSnippet(formsMap.RouteStartAddress);
				var markerRutaInicioNativo = _map.AddMarker(markerRutaInicio);

				// El marker de fin de la ruta
				MarkerOptions markerRutaFin = new MarkerOptions();
				markerRutaFin.SetPosition(new LatLng(formsMap.RouteEndLocation.Latitude, formsMap.RouteEndLocation.Longitude));
				markerRutaFin.SetSnippet(formsMap.RouteEndAddress);
				var markerRutaFinNativo = _map.AddMarker(markerRutaFin);

				_map.UiSettings.MapToolbarEnabled = false;
				_map.UiSettings.ZoomControlsEnabled = false;
			}
		}

        /// <summary>
        /// Callback que se produce cuando cambian las coordenadas del mapa
        /// </summary>
        /// <param name="e"></param>
        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null)
			{
				formsMap = (WeShareMap)e.NewElement;
				routeCoordinates = formsMap.RouteCoordinates;
			}

		}

        /// <summary>
        /// Función para manejar eventos del puntero y de scroll del dedo del usuario sobre la pantalla.
        /// </summary>
        /// <param name="ev"> Clase que contiene el evento del movimiento del puntero.</param>
        /// <returns> Devuelve el resultado del renderer base.</returns>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			// Do not allow any parent (including ScrollView) to intercept touch events
			Parent.RequestDisallowInterceptTouchEvent(true);
			// The parent is told not to intercept first, so a surrounding ScrollView does not take
			// the map's pan gestures.
			return base.OnInterceptTouchEvent(ev);
		}
	}
}
