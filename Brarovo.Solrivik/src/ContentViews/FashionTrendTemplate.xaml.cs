/*
 * Turns taps on a Xamarin.Forms content view into command calls, passing the tap's parameter to a
 * bindable ICommand only when the command accepts it, and also holds an outer binding context that
 * a parent can assign.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FashionTrendTemplate : ContentView
    {
        /// <summary>
        /// Untyped with no default value or change callback, so it holds whatever a binding assigns
        /// and stays null until then.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(FashionTrendTemplate));
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public static readonly BindableProperty TrendCommandProperty = BindableProperty.Create(nameof(TrendCommand), typeof(ICommand), typeof(FashionTrendTemplate));
        public ICommand TrendCommand
        {
            get => (ICommand)GetValue(TrendCommandProperty);
            set => SetValue(TrendCommandProperty, value);
        }

        public FashionTrendTemplate()
        {
            InitializeComponent();
        }

        private void OnTrendTapped(object sender, EventArgs e)
        {
            var args = e as TappedEventArgs;
            // Events that are not TappedEventArgs give null here and are ignored, as are taps
            // while TrendCommand is null; CanExecute is checked with the same parameter that
            // Execute then receives.
            if (args != null && TrendCommand != null && TrendCommand.CanExecute(args.Parameter))
            {
                TrendCommand.Execute(args.Parameter);
            }
        }
    }
}
