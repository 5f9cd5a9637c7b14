/*
 * Lets a media player report buffering, state, size, position and volume, and signal ended,
 * failed, opened and seek completion.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public interface ICustomMediaElementController
    {
        double BufferingProgress { get; set; }

        MediaElementState CurrentState { get; set; }

        /// <summary>
        /// Nullable, so an unknown length differs from zero.
        /// </summary>
        System.TimeSpan? Duration { get; set; }

        System.TimeSpan Position { get; set; }

        int VideoHeight { get; set; }

        int VideoWidth { get; set; }

        double Volume { get; set; }

        void OnMediaEnded();

        void OnMediaFailed();

        void OnMediaOpened();

        void OnSeekCompleted();
    }
}
