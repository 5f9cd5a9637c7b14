/*
 * Shows contact details for a MorelessOfferItem and turns taps on three labels into calls to
 * externally supplied commands. The item and the three commands are bindable properties, so a
 * hosting page can bind them from its view model. The constructor gives each label a tap
 * recognizer that runs the matching command and passes it the current item.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Brarovo.Solrivik.Model;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MorelessContactInfoView : ContentView
    {
        #region MorelessOfferItem

        /// <summary>
        /// Registered with no default value, so it starts as null. Whatever item is bound here at
        /// tap time becomes the parameter of each tap command.
        /// </summary>
        public static readonly BindableProperty MorelessOfferItemProperty =
            BindableProperty.Create("MorelessOfferItem", typeof(MorelessOfferItem), typeof(MorelessContactInfoView));

        public MorelessOfferItem MorelessOfferItem
        {
            get { return (MorelessOfferItem)GetValue(MorelessOfferItemProperty); }
            set { SetValue(MorelessOfferItemProperty, value); }
        }

        #endregion

        #region EmailTappedCommand

        /// <summary>
        /// Run when EmailLabel is tapped. The recognizer calls Execute directly and never checks
        /// CanExecute.
        /// </summary>
        public static readonly BindableProperty EmailTappedCommandProperty =
            BindableProperty.Create("EmailTappedCommand", typeof(ICommand), typeof(MorelessContactInfoView));

        public ICommand EmailTappedCommand
        {
            get { return (ICommand)GetValue(EmailTappedCommandProperty); }
            set { SetValue(EmailTappedCommandProperty, value); }
        }

        #endregion

        #region WebPageTappedCommand

        public static readonly BindableProperty WebPageTappedCommandProperty =
            BindableProperty.Create("WebPageTappedCommand", typeof(ICommand), typeof(MorelessContactInfoView));

        public ICommand WebPageTappedCommand
        {
            get { return (ICommand)GetValue(WebPageTappedCommandProperty); }
            set { SetValue(WebPageTappedCommandProperty, value); }
        }

        #endregion

        #region PhoneOrFaxTappedCommand

        public static readonly BindableProperty PhoneOrFaxTappedCommandProperty =
            BindableProperty.Create("PhoneOrFaxTappedCommand", typeof(ICommand), typeof(MorelessContactInfoView));

        public ICommand PhoneOrFaxTappedCommand
        {
            get { return (ICommand)GetValue(PhoneOrFaxTappedCommandProperty); }
            set { SetValue(PhoneOrFaxTappedCommandProperty, value); }
        }

        #endregion

        public MorelessContactInfoView()
        {
            // Must run before the recognizers are added, because it creates the named labels from
            // XAML. Before it runs, those label fields are still null.
            InitializeComponent();

            EmailLabel.GestureRecognizers
                .Add(new TapGestureRecognizer
                {
                    Command = new Command(() =>
                    {
                        // The property is read when the tap happens, not when the view is built,
                        // so a command bound later still runs. If no command is bound, the tap
                        // does nothing.
                        EmailTappedCommand?.Execute(MorelessOfferItem);
                    })
                });

            WebPageLabel.GestureRecognizers
                .Add(new TapGestureRecognizer
                {
                    Command = new Command(() =>
                    {
                        WebPageTappedCommand?.Execute(MorelessOfferItem);
                    })
                });
            // Follows the same pattern as the other two labels, passing the current item to
            // PhoneOrFaxTappedCommand if one is bound.
            PhoneOrFaxLabel.GestureRecognizers
                .Add(new TapGestureRecognizer
                {
                    Command = new Command(() =>
                    {
                        PhoneOrFaxTappedCommand?.Execute(MorelessOfferItem);
                    })
                });
        }
    }
}
