/*
 * A Xamarin.Forms view that exposes two bindable properties and turns tap events into calls on the
 * bound command, passing the tap's parameter.
 */
using System.Windows.Input;

using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class FashionNewsTemplate : ContentView
    {
        /// <summary>
        /// One-way bindable property holding an arbitrary object, null until something is bound or
        /// set.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof (object), typeof (FashionNewsTemplate), null, BindingMode.OneWay);

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        /// <summary>
        /// The command run on a tap; while it stays null, taps do nothing.
        /// </summary>
        public static readonly BindableProperty NewsCommandProperty = BindableProperty.Create(nameof(NewsCommand), typeof (ICommand), typeof (FashionNewsTemplate), null, BindingMode.OneWay);

        public ICommand NewsCommand
        {
            get { return (ICommand) GetValue(NewsCommandProperty); }
            set { SetValue(NewsCommandProperty, value); }
        }

        public FashionNewsTemplate()
        {
            this.InitializeComponent();
        }

        private void OnNewsTapped(object sender, System.EventArgs e)
        {
            TappedEventArgs tappedEventArgs = e as TappedEventArgs;
            
            // The command runs only for TappedEventArgs whose parameter it accepts through
            // CanExecute; any other event args or a false result leave the tap ignored.
            if(tappedEventArgs != null && NewsCommand?.CanExecute(tappedEventArgs.Parameter) == true)
            {
                NewsCommand?.Execute(tappedEventArgs?.Parameter);
            }
        }
    }
}
