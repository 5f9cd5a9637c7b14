/*
 * Pairs touch-down and touch-up events with methods that report each phase.
 */
using System;

namespace Brarovo.Solrivik.Comun.Controls
{
    public interface ITouchableControl
    {
        event EventHandler TouchDown;
        event EventHandler TouchUp;

        void OnTouchDown();
        void OnTouchUp();
    }
}
