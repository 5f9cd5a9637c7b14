/*
 * A reusable navigation header, built as a Grid whose layout comes from XAML, with optional left
 * and right icons, a title, a theme and a background color, all exposed as bindable properties.
 * Changing an icon image also updates that icon's visibility flag. Choosing a theme swaps the
 * title style and the bar color. Taps on the icons are forwarded as events raised by this control,
 * and the constructor points the inner grid's bindings at the control itself.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Comun.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NavigationBar : Grid
	{
		/// <summary>
		/// Whenever the image changes, the callback recomputes HasLeftIcon: "back.png" gives true,
		/// while "", null or "   " give false. The default empty string never fires the callback,
		/// so HasLeftIcon stays at its own default of false.
		/// </summary>
		public static readonly BindableProperty LeftIconImageProperty =
			BindableProperty.Create(
				propertyName: "LeftIconImage",
				returnType: typeof(string),
				declaringType: typeof(NavigationBar),
				defaultValue: string.Empty,
				defaultBindingMode: BindingMode.OneWay,
				validateValue: null,
				propertyChanged: (bindableObject, oldValue, newValue) => { var leftBtn = (NavigationBar)bindableObject; leftBtn.HasLeftIcon = !string.IsNullOrWhiteSpace(leftBtn.LeftIconImage); },
				propertyChanging: null,
				coerceValue: null,
				defaultValueCreator: null);

		/// <summary>
		/// Kept in step by the LeftIconImage callback, but it can also be set on its own, and a
		/// later image change will overwrite it.
		/// </summary>
		public static readonly BindableProperty HasLeftIconProperty =
			BindableProperty.Create(
				propertyName: "HasLeftIcon",
				returnType: typeof(bool),
				declaringType: typeof(NavigationBar),
				defaultValue: false,
				defaultBindingMode: BindingMode.OneWay,
				validateValue: null,
				propertyChanged: null,
				propertyChanging: null,
				coerceValue: null,
				defaultValueCreator: null);
		/// <summary>
		/// Works the same way as LeftIconImageProperty, here driving HasRightIcon from whether the
		/// image is blank.
		/// </summary>
		public static readonly BindableProperty RightIconImageProperty
			= BindableProperty.Create(
				propertyName: "RightIconImage",
				returnType: typeof(string),
				declaringType: typeof(NavigationBar),
				defaultValue: string.Empty,
				defaultBindingMode: BindingMode.OneWay,
				validateValue: null,
				propertyChanged: (bindableObject, oldValue, newValue) => { var rightBtn = (NavigationBar)bindableObject; rightBtn.HasRightIcon = !string.IsNullOrWhiteSpace(rightBtn.RightIconImage); },
				propertyChanging: null,
				coerceValue: null,
				defaultValueCreator: null);

		public static readonly BindableProperty HasRightIconProperty =
			BindableProperty.Create(
				propertyName: "HasRightIcon",
				returnType: typeof(bool),
				declaringType: typeof(NavigationBar),
				defaultValue: false,
				defaultBindingMode: BindingMode.OneWay,
				validateValue: null,
				propertyChanged: null,
				propertyChanging: null,
				coerceValue: null,
				defaultValueCreator: null);

		/// <summary>
		/// Stores the title exactly as given; any case change happens only in the Title getter.
		/// </summary>
		public static readonly BindableProperty TitleProperty =
			BindableProperty.Create(
				propertyName: "Title",
				returnType: typeof(string),
				declaringType: typeof(NavigationBar),
				defaultValue: "",
				defaultBindingMode: BindingMode.OneWay,
				validateValue: null,
				propertyChanged: null,
				propertyChanging: null,
				coerceValue: null,
				defaultValueCreator: null);

		/// <summary>
		/// The registered name differs from this field's name; the CLR wrapper that applies the
		/// styles is NavigationTheme.
		/// </summary>
		public static readonly BindableProperty ThemeProperty
			= BindableProperty.Create(
				propertyName: "NavigationTheme",
				returnType: typeof(Utils.Theme),
				declaringType: typeof(NavigationBar),
				defaultValue: Utils.Theme.Light,
				defaultBindingMode: BindingMode.OneWay,
				validateValue: null,
				propertyChanged: null,
				propertyChanging: null,
				coerceValue: null,
				defaultValueCreator: null);

		public static readonly BindableProperty NavigationBarColorProperty
			= BindableProperty.Create(
				propertyName: "NavigationBarColor",
				returnType: typeof(Color),
				declaringType: typeof(NavigationBar),
				defaultValue: Color.White,
				defaultBindingMode: BindingMode.OneWay,
				validateValue: null,
				propertyChanged: null,
				propertyChanging: null,
				coerceValue: null,
				defaultValueCreator: null);

		/// <summary>
		/// Defaults to true, so titles are shown in upper case unless this is turned off.
		/// </summary>
		public static readonly BindableProperty TitleUpperProperty
			= BindableProperty.Create(
				propertyName: "TitleUpper",
				returnType: typeof(bool),
				declaringType: typeof(NavigationBar),
				defaultValue: true,
				defaultBindingMode: BindingMode.OneWay,
				validateValue: null,
				propertyChanged: null,
				propertyChanging: null,
				coerceValue: null,
				defaultValueCreator: null);

		public string LeftIconImage
		{
			get { return (string)GetValue(LeftIconImageProperty); }
			set { SetValue(LeftIconImageProperty, value); }
		}
		public bool HasLeftIcon
		{
			get { return (bool)GetValue(HasLeftIconProperty); }
			set { SetValue(HasLeftIconProperty, value); }
		}
		public string RightIconImage
		{
			get { return (string)GetValue(RightIconImageProperty); }
			set { SetValue(RightIconImageProperty, value); }
		}
		public bool HasRightIcon
		{
			get { return (bool)GetValue(HasRightIconProperty); }
			set { SetValue(HasRightIconProperty, value); }
		}
		/// <summary>
		/// The getter never returns null. A stored null becomes an empty string, and otherwise the
		/// text is upper-cased through the ToUpperCase extension when TitleUpper is true, so
		/// "Inicio" reads as "INICIO".
		/// </summary>
		public string Title
		{
			get
			{
				if (GetValue(TitleProperty) == null) return string.Empty;
				else return TitleUpper ? ((string)GetValue(TitleProperty)).ToUpperCase() : (string)GetValue(TitleProperty);
			}
			set { SetValue(TitleProperty, value); }
		}

		/// <summary>
		/// The matching style and color are applied in this setter, not in a property-changed
		/// callback, so they take effect only when the value is assigned through this property.
		/// </summary>
		public Utils.Theme NavigationTheme
		{
			get { return (Utils.Theme)GetValue(ThemeProperty); }
			set
			{
				// Light and Gray are matched explicitly, and every other value falls through to
				// the dark theme.
				if (value.Equals(Utils.Theme.Light))
					ApplyLightTheme();
				else if (value.Equals(Utils.Theme.Gray))
					ApplyGrayTheme();
				else
					ApplyDarkTheme();

				// The new value is stored only after the style has been applied, which means
				// TitleLabel must already exist.
				SetValue(ThemeProperty, value);
			}
		}

		public Color NavigationBarColor
		{
			get { return (Color)GetValue(NavigationBarColorProperty); }
			set { SetValue(NavigationBarColorProperty, value); }
		}
		public bool TitleUpper
		{
			get { return (bool)GetValue(TitleUpperProperty); }
			set { SetValue(TitleUpperProperty, value); }
		}


		/// <summary>
		/// Raised with this control as the sender, and only when there are subscribers.
		/// </summary>
		public event EventHandler OnLeftIconClicked;
		public event EventHandler OnRightIconClicked;
		/// <summary>
		/// Only stored here; the tap handlers below raise events and do not execute these commands.
		/// </summary>
		public static readonly BindableProperty LeftIconCommandProperty =
			BindableProperty.Create(
				propertyName: "LeftIconCommand",
				returnType: typeof(ICommand),
				declaringType: typeof(NavigationBar),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay,
				validateValue: null,
				propertyChanged: null,
				propertyChanging: null,
				coerceValue: null,
				defaultValueCreator: null);
		
		public static readonly BindableProperty RightIconCommandProperty =
			BindableProperty.Create(
				propertyName: "RightIconCommand",
				returnType: typeof(ICommand),
				declaringType: typeof(NavigationBar),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay,
				validateValue: null,
				propertyChanged: null,
				propertyChanging: null,
				coerceValue: null,
				defaultValueCreator: null);

		public ICommand LeftIconCommand
		{
			get { return (ICommand)GetValue(LeftIconCommandProperty); }
			set { SetValue(LeftIconCommandProperty, value); }
		}

		public ICommand RightIconCommand
		{
			get { return (ICommand)GetValue(RightIconCommandProperty); }
			set { SetValue(RightIconCommandProperty, value); }
		}

		/// <summary>
		/// Each theme method reads named entries from the application's resources, so those keys
		/// must be present. The "as Style" lookup leaves the label with no style if the entry is
		/// not a Style.
		/// </summary>
		void ApplyDarkTheme()
		{
			TitleLabel.Style = Application.Current.Resources["BackwardDarkTextStyle"] as Style;
			NavigationBarColor = (Color)Application.Current.Resources["ColorDarkGrayHeader"];
		}

		void ApplyGrayTheme()
		{
			TitleLabel.Style = Application.Current.Resources["BackwardGrayTextStyle"] as Style;
			NavigationBarColor = (Color)Application.Current.Resources["ColorLightGrayHeader"];
		}

		/// <summary>
		/// The light theme takes its title style from resources but sets the bar color directly to
		/// white.
		/// </summary>
		void ApplyLightTheme()
		{
			TitleLabel.Style = Application.Current.Resources["BackwardTextStyle"] as Style;
			NavigationBarColor = Color.White;
		}


		public NavigationBar()
		{
			InitializeComponent();
			// This must follow InitializeComponent, which creates GridNavigationBar. With this
			// context, the XAML bindings resolve against this control's properties instead of an
			// inherited page context.
			GridNavigationBar.BindingContext = this;
		}

		/// <summary>
		/// Re-raises the tap with this control as the sender, so subscribers get the NavigationBar
		/// rather than the tapped element.
		/// </summary>
		void OnLeftIconTap(object sender, EventArgs e)
		{
			OnLeftIconClicked?.Invoke(this, e);
		}
		void OnRightIconTap(object sender, EventArgs e)
		{
			OnRightIconClicked?.Invoke(this, e);
		}
	}

}
