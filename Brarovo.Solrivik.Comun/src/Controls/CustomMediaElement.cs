/*
 * Two event-argument types, each holding one value fixed by its constructor: a seek target
 * position and a requested media state. Both are hidden from editor completion.
 */
using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class SeekRequested : EventArgs
    {
        public TimeSpan Position { get; }

        public SeekRequested(TimeSpan position)
        {
            Position = position;
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class StateRequested : EventArgs
    {
        public MediaElementState State { get; }

        public StateRequested(MediaElementState state)
        {
            State = state;
        }
    }
}
