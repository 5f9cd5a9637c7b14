/*
 * A Map that reports taps through a Tapped event carrying the tapped Position.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonMap : Map
    {
        #region Events

        public event EventHandler<MapTapEventArgs> Tapped;

        #endregion Events

        #region Constructor

        public TablonMap() : base() { }

        public TablonMap(MapSpan region) : base(region)
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Callers pass the tapped coordinate here. It is wrapped in MapTapEventArgs and handed to
        /// the virtual overload.
        /// </summary>
        public void OnTap(Position coordinate)
            => OnTap(new MapTapEventArgs { Position = coordinate });

        /// <summary>
        /// Raises Tapped, which does nothing when there are no subscribers. Subclasses can override
        /// it to intercept taps.
        /// </summary>
        protected virtual void OnTap(MapTapEventArgs e)
            => Tapped?.Invoke(this, e);

        #endregion Methods
    }

    public class MapTapEventArgs : EventArgs
    {
        public Position Position
        {
            get;
            set;
        }
    }
}
