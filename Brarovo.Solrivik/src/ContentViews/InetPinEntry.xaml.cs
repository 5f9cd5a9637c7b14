/*
 * Wraps a pin entry that exposes a two-way bindable Text property, centers the entry's text on
 * Android through an effect, and binds its inner view to this control.
 */
using Brarovo.Solrivik.Comun.Effects;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
	public partial class InetPinEntry : global::Xamarin.Forms.ContentView
	{
		public static readonly global::Xamarin.Forms.BindableProperty TextProperty = global::Xamarin.Forms.BindableProperty.Create("Text", typeof(string), typeof(InetEntry), default(string), global::Xamarin.Forms.BindingMode.TwoWay);

		public string Text
		{
			set { SetValue(TextProperty, value); }

			get { return (string)GetValue(TextProperty); }
		}

		public InetPinEntry()
		{
			InitializeComponent();
			if (Device.RuntimePlatform == Device.Android)
			{
				Entry.Effects.Add(new CenterTextEffect());
			}

			// Lets the XAML bindings inside MainView, such as Text, resolve against this control's
			// own properties.
			MainView.BindingContext = this;
		}
	}
}
