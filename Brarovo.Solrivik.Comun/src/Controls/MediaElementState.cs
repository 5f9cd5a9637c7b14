namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Playback state of a media element (Xamarin.Forms 4 had it as Xamarin.Forms.MediaElementState).
    /// </summary>
    public enum MediaElementState
    {
        Closed,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped
    }
}
