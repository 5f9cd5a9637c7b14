/*
 * Forwards taps on this view to a bindable command. The tap handler takes the tap parameter and
 * runs IconCommand with it only when the command is set and reports it can execute.
 */
namespace Brarovo.Solrivik.ContentViews
{
    using System;
    using System.Windows.Input;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FashionNewsIconTemplate : ContentView
    {
        /// <summary>
        /// Holds any object, defaults to null and flows one way from the binding source into this
        /// view.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(FashionNewsIconTemplate), null, BindingMode.OneWay);
        public static readonly BindableProperty IconCommandProperty = BindableProperty.Create("IconCommand", typeof(ICommand), typeof(FashionNewsIconTemplate), null, BindingMode.OneWay);

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        public ICommand IconCommand
        {
            get => (ICommand)GetValue(IconCommandProperty);
            set => SetValue(IconCommandProperty, value);
        }

        public FashionNewsIconTemplate()
        {
            InitializeComponent();
        }

        private void OnIconTapped(object sender, EventArgs e)
        {
            // The tap is ignored when the event arguments are not TappedEventArgs, the command is
            // null or CanExecute returns false.
            if (e is TappedEventArgs args && IconCommand != null && IconCommand.CanExecute(args.Parameter))
            {
                IconCommand.Execute(args.Parameter);
            }
        }
    }
}
