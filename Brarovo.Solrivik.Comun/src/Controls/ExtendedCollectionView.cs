/*
 * A collection view that takes scroll-state changes pushed in by a renderer through a public
 * method and re-raises them as its own event, with itself as sender.
 */
using Brarovo.Solrivik.Comun.Utils;
using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class ExtendedCollectionView : CollectionView
    {
        public new event EventHandler<ScrollState> ScrollStateChanged;
        public void OnScrollStateChangedFromRenderer(ScrollState scrollState)
        {
            ScrollStateChanged?.Invoke(this, scrollState);
        }
    }
}
