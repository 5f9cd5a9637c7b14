/*
 * Acts as a radio-button-like control whose tap runs Check through CheckCommand. Inside a
 * SelectableGroup, the group is told which button was tapped; alone, the button checks itself and
 * a second tap never unchecks it. The bound TapCommand runs after either path.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
	public partial class InetRadioButton : global::Xamarin.Forms.ContentView, ISelectableControl
	{

		public static readonly global::Xamarin.Forms.BindableProperty IsCheckedProperty =
		global::Xamarin.Forms.BindableProperty.Create("IsChecked", typeof(global::System.Boolean), typeof(InetRadioButton), false, global::Xamarin.Forms.BindingMode.TwoWay);
		/// <summary>
		/// Each instance gets a new GUID in the constructor, so values differ unless a caller
		/// overwrites them.
		/// </summary>
		public string Identifier { get; set; }
		public bool IsChecked
		{
			set { SetValue(IsCheckedProperty, value); }
			get { return (bool)GetValue(IsCheckedProperty); }
		}
		public static readonly global::Xamarin.Forms.BindableProperty TextProperty =
				global::Xamarin.Forms.BindableProperty.Create(propertyName: "Text", returnType: typeof(string), declaringType: typeof(InetRadioButton), defaultValue: string.Empty);

		public string Text
		{
			set { SetValue(TextProperty, value); }

			get { return (string)GetValue(TextProperty); }
		}
		public static readonly global::Xamarin.Forms.BindableProperty TapCommandProperty =
			global::Xamarin.Forms.BindableProperty.Create("TapCommand", typeof(global::System.Windows.Input.ICommand), typeof(InetRadioButton));

		public ICommand TapCommand
		{
			get { return (ICommand)GetValue(TapCommandProperty); }
			set { SetValue(TapCommandProperty, value); }
		}
		/// <summary>
		/// The default is read from application resources when the type is first initialized, so
		/// that style key must already exist by then.
		/// </summary>
		public static readonly global::Xamarin.Forms.BindableProperty TextStyleProperty =
			global::Xamarin.Forms.BindableProperty.Create("TextStyle", typeof(global::Xamarin.Forms.Style), typeof(InetRadioButton), Application.Current.Resources["InetLabelGrayStyle"]);

		public Style TextStyle
		{
			get { return (Style)GetValue(TextStyleProperty); }
			set { SetValue(TextStyleProperty, value); }
		}
		public System.Windows.Input.ICommand CheckCommand { get; private set; }

		private void Check()
		{
			var parent = Parent as SelectableGroup;
			if (parent != null)
			{
				parent.OnCheckedChanged(this);
			}
			else
			{
				if (!IsChecked)
				{
					IsChecked = !IsChecked;
				}
			}
			// Runs with a null parameter and is skipped when no command is bound.
			TapCommand?.Execute(null);
		}

		public InetRadioButton()
		{
			InitializeComponent();
			Identifier = Guid.NewGuid().ToString();
			// Assigned before the binding context is set, because CheckCommand raises no change
			// notification and bindings would otherwise read null.
			CheckCommand = new Command(Check);
			MainView.BindingContext = this;
		}
	}
}
