/*
 * Turns a position passed to the public OnTap into a Tapped event whose InetMapTapEventArgs carry
 * that Position; subclasses can override the protected overload.
 */
using System;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetMap : Map
    {
        public InetMap()
        {
        }

        public InetMap(MapSpan region) : base(region)
        {
        }

        public event EventHandler<InetMapTapEventArgs> Tapped;

        public void OnTap(Position coordinate)
        {
            OnTap(new InetMapTapEventArgs() { Position = coordinate });
        }

        protected virtual void OnTap(InetMapTapEventArgs e)
        {
            // Reading Tapped once into a local means a handler removed between the check and the
            // call can't cause a null invoke.
            EventHandler<InetMapTapEventArgs> handler = Tapped;

            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    public class InetMapTapEventArgs : EventArgs
    {
        public Position Position { get; set; }
    }
}
