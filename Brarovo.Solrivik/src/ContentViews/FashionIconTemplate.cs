/*
 * Forwards icon taps to a bindable command, passing the tap's Parameter through unchanged and
 * running the command only when it is set and its CanExecute allows it; ParentBindingContext is
 * held as an untyped bindable value.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class FashionIconTemplate : ContentView
    {
        /// <summary>
        /// Both properties default to null and bind one-way, so values flow from the binding source
        /// into the view.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(FashionIconTemplate), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty IconCommandProperty = BindableProperty.Create(nameof(IconCommand), typeof(ICommand), typeof(FashionIconTemplate), defaultValue: null, defaultBindingMode: BindingMode.OneWay);


        #region Propiedades visuales
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public ICommand IconCommand
        {
            get { return (ICommand)GetValue(IconCommandProperty); }
            set { SetValue(IconCommandProperty, value); }
        }
        #endregion Propiedades visuales

        public FashionIconTemplate()
        {
            InitializeComponent();
        }

        void OnIconTapped(object sender, EventArgs e)
        {
            // Events that are not TappedEventArgs are ignored, so no command runs for them.
            if (e is TappedEventArgs args)
            {
                // CanExecute receives the same Parameter that Execute will get.
                if (IconCommand != null && IconCommand.CanExecute(args.Parameter))
                {
                    IconCommand.Execute(args.Parameter);
                }
            }
        }
    }
}
