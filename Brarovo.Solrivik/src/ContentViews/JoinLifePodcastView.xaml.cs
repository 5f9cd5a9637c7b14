/*
 * Plays one podcast item through an audio player fetched as a new instance for each view, and
 * keeps a play icon and seek bar in step with it. Tapping play loads the item first; once the
 * player reports it is prepared, a 0.1-second timer updates the seek bar until playback stops.
 * Icons are synced across podcast views under the same parent, and the player is released when the
 * view is removed.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using System;
using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
	public partial class JoinLifePodcastView : ContentView
	{
		public static readonly BindableProperty JoinLifePodcastItemProperty = BindableProperty.Create(nameof(JoinLifePodcastItem), typeof(JoinLifePodcastItem), typeof(JoinLifePodcastView), null, BindingMode.TwoWay);
		public JoinLifePodcastItem JoinLifePodcastItem { get => (JoinLifePodcastItem)GetValue(JoinLifePodcastItemProperty); set => SetValue(JoinLifePodcastItemProperty, value); }

		/// <summary>
		/// Each view gets its own player, so UpdateIcons can tell its own view from others by
		/// comparing references.
		/// </summary>
		public IAudioPlayer AudioPlayerService = DependencyService.Get<IAudioPlayer>(DependencyFetchTarget.NewInstance);

		public JoinLifePodcastView()
		{
			InitializeComponent();
			AudioPlayerService.OnPreparedAudio += UpdateSeekBar;
			AudioPlayerService.OnPlayPauseBackgroundTapped += UpdateIcons;
		}

		void SliderPositionValueChanged(object sender, ValueChangedEventArgs e)
		{
			if (!IsTrackFinish())
			{
				AudioPlayerService.Seek(SeekBar.Value);
			}
		}

		void BtnPlayClicked(object sender, EventArgs e)
		{
			if (JoinLifePodcastItem == null) { return; }
			// Runs before Play, so IsPlaying still holds the old state: a paused player gets the
			// pause icon because it is about to start.
			UpdateIcons();
			if (AudioPlayerService.IsPrepared)
			{
				AudioPlayerService.Play();
				UpdateSeekBar();
			}
			else
			{
				AudioPlayerService.Load(JoinLifePodcastItem);
			}
		}

		void UpdateIcons(bool fromBackground = false)
		{
			if (JoinLifePodcastItem == null) { return; }

			thisJoinLifePodcastView.Parent.Descendants().Where((Element d) => d is JoinLifePodcastView).Cast<JoinLifePodcastView>().ForEach((JoinLifePodcastView podcastView) =>
			{
				var icon = podcastView.IconPlay;
				if (podcastView.AudioPlayerService == AudioPlayerService)
				{
					icon.Source = AudioPlayerService.IsPlaying ? "ic_play_square_opaque" : "ic_pause_square_opaque";
					if (fromBackground)
					{
						// A background tap has already changed the state, so the icon maps to
						// IsPlaying directly.
						icon.Source = AudioPlayerService.IsPlaying ? "ic_pause_square_opaque" : "ic_play_square_opaque";
					}
				}
				else
				{
					icon.Source = "ic_play_square_opaque";
					// Other views' players are paused, so only one plays at a time.
					podcastView.AudioPlayerService.Pause();
				}
				podcastView.IconPlay = icon;
			});
		}

		bool UpdatePosition()
		{
			if (AudioPlayerService.Duration > 0)
			{
				SeekBar.Maximum = AudioPlayerService.Duration;
			}

			// Detached so the programmatic Value change does not trigger a Seek back into the
			// player.
			SeekBar.ValueChanged -= SliderPositionValueChanged;
			SeekBar.Value = AudioPlayerService.CurrentPosition;
			if (IsTrackFinish())
			{
				AudioPlayerService.Pause();
				AudioPlayerService.Seek(0);
				SeekBar.Value = 0;
				IconPlay.Source = "ic_play_square_opaque";
			}
			SeekBar.ValueChanged += SliderPositionValueChanged;

			// Returning false ends the timer, so polling stops once playback pauses.
			return AudioPlayerService.IsPlaying;
		}

		void UpdateSeekBar()
		{
			if (AudioPlayerService.Duration > 0)
			{
				SeekBar.Maximum = AudioPlayerService.Duration;
			}

			SeekBar.IsEnabled = AudioPlayerService.CanSeek;

			Device.StartTimer(TimeSpan.FromSeconds(0.1), UpdatePosition);
		}

		protected override void OnParentSet()
		{
			base.OnParentSet();
			if (Parent == null)
			{
				DisposeAudio(Application.Current, true);
			}
		}

		void DisposeAudio(Application sender, bool isDispose)
		{
			AudioPlayerService.OnPreparedAudio -= UpdateSeekBar;
			AudioPlayerService.OnPlayPauseBackgroundTapped -= UpdateIcons;
			SeekBar.ValueChanged -= SliderPositionValueChanged;

			((IDisposable)AudioPlayerService).Dispose();
		}

		/// <summary>
		/// Finished means within 1% of duration: with duration 200, a value of 198.5 counts as
		/// finished; with duration 0 it never does.
		/// </summary>
		bool IsTrackFinish() => Math.Abs(SeekBar.Value - AudioPlayerService.Duration) < AudioPlayerService.Duration / 100;
	}
}
