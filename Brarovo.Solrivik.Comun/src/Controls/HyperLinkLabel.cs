/*
 * A label that adds a HyperlinkLabelEffect and runs a bindable command when tapped. Each time
 * NavigateCommand changes, OnPropertyChanged swaps in a new tap recognizer carrying that command.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Effects;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class HyperLinkLabel : Label
    {
        public static readonly BindableProperty NavigateCommandProperty;

        static HyperLinkLabel()
        {
            NavigateCommandProperty = BindableProperty.Create(nameof(NavigateCommand), typeof(ICommand), typeof(InetHyperLinkLabel));
        }

        public HyperLinkLabel()
        {
            Effects.Add(new HyperlinkLabelEffect());
        }

        public ICommand NavigateCommand
        {
            get { return (ICommand)GetValue(NavigateCommandProperty); }
            set { SetValue(NavigateCommandProperty, value); }
        }

        /// <summary>
        /// Tracks the recognizer this class added, so it can be removed without touching
        /// recognizers added by others.
        /// </summary>
        private TapGestureRecognizer _tapGestureRecognizer;

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(NavigateCommand))
            {
                // The old recognizer is removed first, so repeated command changes leave one tap
                // recognizer and each tap runs one command.
                if (_tapGestureRecognizer != null)
                {
                    GestureRecognizers.Remove(_tapGestureRecognizer);
                }

                _tapGestureRecognizer = new TapGestureRecognizer { Command = NavigateCommand };
                GestureRecognizers.Add(_tapGestureRecognizer);
            }
        }       
    }
}
