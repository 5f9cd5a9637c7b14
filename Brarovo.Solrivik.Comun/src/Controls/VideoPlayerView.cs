/*
 * Declares a view with a bindable Url string, empty by default, and a command through which
 * changes in an indicator's visibility are reported; the constructor adds no content, so it draws
 * nothing itself.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class VideoPlayerView : ContentView
    {
        #region properties

        public static readonly BindableProperty UrlProperty =
            BindableProperty.Create("Url", typeof(string), typeof(VideoPlayerView), string.Empty);

        public static readonly BindableProperty ShowIndicatorChangedCommandProperty =
            BindableProperty.Create("ShowIndicatorChangedCommand", typeof(ICommand), typeof(VideoPlayerView), null);

        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }

        public ICommand ShowIndicatorChangedCommand
        {
            get => (ICommand)GetValue(ShowIndicatorChangedCommandProperty);
            set => SetValue(ShowIndicatorChangedCommandProperty, value);
        }

        #endregion

        #region constructor

        public VideoPlayerView()
        {

        }

        #endregion

        #region events

        /// <summary>
        /// Passes isVisible as the command parameter; does nothing when no command is bound, and
        /// CanExecute is not checked first.
        /// </summary>
        public void ShowIndicatorChanged(bool isVisible)
        {
            ShowIndicatorChangedCommand?.Execute(isVisible);
        }

        #endregion

    }
}
