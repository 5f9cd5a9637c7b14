using System;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// The plugin's carousel plus OnStateChanged, the state of a swipe as the platform's carousel
    /// goes through it, so a page can hold back its own gestures meanwhile.
    /// </summary>
    public class CarouselViewControl : CarouselView.FormsPlugin.Abstractions.CarouselViewControl
    {
        public event EventHandler<CarouselState> OnStateChanged;
    }
}
