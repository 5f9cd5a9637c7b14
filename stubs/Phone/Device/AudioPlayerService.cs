// Stand-in for the Android head's Services/AudioPlayerService.cs (ExoPlayer in a service): the phone has no
// speaker and decodes no audio, so a loaded item is ready at once with an unknown (0) duration, and its position
// runs with the clock while it plays. Playing and pausing are notices for the next `show`.
using System;
using System.Diagnostics;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    public class AudioPlayerService : IAudioPlayer
    {
        readonly Stopwatch playing = new Stopwatch();
        IAudible item;
        double startPosition;

        public double Duration => 0;

        public double CurrentPosition => item == null ? 0 : startPosition + playing.Elapsed.TotalSeconds;

        public bool IsPlaying => playing.IsRunning;

        public bool IsPrepared { get; set; }

        public bool CanSeek => item != null;

        public Action OnPreparedAudio { get; set; }

        public Action<bool> OnPlayPauseBackgroundTapped { get; set; }

        public void Load(IAudible item)
        {
            this.item = item;
            playing.Reset();
            startPosition = 0;
            IsPrepared = true;
            var prepared = OnPreparedAudio;
            Device.BeginInvokeOnMainThread(() => prepared?.Invoke());
        }

        public void Play()
        {
            if (item != null && !playing.IsRunning)
            {
                playing.Start();
                Phone.Current.Notice("playing: " + (item.Title ?? item.Url));
            }
        }

        public void Pause()
        {
            if (playing.IsRunning)
            {
                playing.Stop();
                Phone.Current.Notice("paused: " + (item.Title ?? item.Url));
            }
        }

        public void Seek(double position)
        {
            startPosition = Math.Max(0, position);
            var wasPlaying = playing.IsRunning;
            playing.Reset();
            if (wasPlaying)
            {
                playing.Start();
            }
        }

        public void Dispose()
        {
            playing.Reset();
            item = null;
            IsPrepared = false;
        }
    }
}
