/*
 * Lets a parent bind two commands that run when the contact details are tapped. Email taps use a
 * recognizer added in code and pass the view's BindingContext; phone taps come through an event
 * handler and pass the tap's parameter.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
	public partial class FacilitiesContactInfoView : ContentView
	{

		public static readonly BindableProperty PhoneNumberTappedCommandProperty = BindableProperty.Create(nameof(PhoneNumberTappedCommand), typeof(ICommand), typeof(FacilitiesContactInfoView));

		public ICommand PhoneNumberTappedCommand
		{
			get
			{
				return (ICommand)GetValue(PhoneNumberTappedCommandProperty);
			}
			set
			{
				SetValue(PhoneNumberTappedCommandProperty, value);
			}
		}

		public static readonly BindableProperty EmailTappedCommandProperty = BindableProperty.Create(nameof(EmailTappedCommand), typeof(ICommand), typeof(FacilitiesContactInfoView));

		public ICommand EmailTappedCommand
		{
			get
			{
				return (ICommand)GetValue(EmailTappedCommandProperty);
			}
			set
			{
				SetValue(EmailTappedCommandProperty, value);
			}
		}

        public FacilitiesContactInfoView ()
		{
			InitializeComponent ();
            // Must follow InitializeComponent, which creates ContactMailLabel. The command
            // property is read at tap time, so rebinding it later still takes effect.
            ContactMailLabel.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => EmailTappedCommand?.Execute(BindingContext))
            });
        }

        private void PhoneNumber_Tapped(object sender, EventArgs e)
        {
            // Any other event-args type yields a null parameter; an unset command does nothing.
            TappedEventArgs eventArgs = e as TappedEventArgs;
            PhoneNumberTappedCommand?.Execute(eventArgs?.Parameter);
        }
    }

}
