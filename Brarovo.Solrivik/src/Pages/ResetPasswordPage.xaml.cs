/*
 * Builds the reset-password screen in code. It lays out a navigation bar over a scrolling grid
 * with old, new and repeat password entries, live password-rule labels, a send button and a
 * support contact link. Each entry's text binds two-way to the binding context. MultiTriggers mark
 * an entry invalid while its focus and rule conditions hold together. The static helpers supply
 * row definitions, translated strings, resource lookups and named registrations, and the entry
 * fields stay null until InitializeComponent has run.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using InetEntry = Brarovo.Solrivik.ContentViews.InetEntry;
using ScrollView = Xamarin.Forms.ScrollView;
namespace Brarovo.Solrivik.Pages
{
	public partial class ResetPasswordPage : ResetPasswordPageXaml
	{
		/// <summary>
		/// Builds the page in code instead of XAML. The repeat-password error label and the rules
		/// grid share content row 9; the error label shows while RepeatPasswordEntry is invalid,
		/// and the rules grid shows while it is not focused.
		/// </summary>
		private void InitializeComponent()
		{
			var upperCaseConverter = new UpperCaseConverter();
			var inverseBooleanConverter = new InverseBooleanConverter();
			Resources = new ResourceDictionary
			{
				{ "UpperCaseConverter", upperCaseConverter },
				{ "InverseBooleanConverter", inverseBooleanConverter },
				{ "NullOrEmptyBooleanConverter", new NullOrEmptyBooleanConverter() }
			};
			NavigationPage.SetHasNavigationBar(this, false);
			BackgroundColor = Color.White;
			Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 20, 0, 0) : default(Thickness);

			MainGrid = new Grid
			{
				RowDefinitions =
				{
					AutoRow(),
					new RowDefinition { Height = GridLength.Star }
				}
			};

			NavigationBar = new InetNavigationBar();
			Grid.SetRow(NavigationBar, 0);
			NavigationBar.SetBinding(InetNavigationBar.NavigationPageProperty, new Binding("Navigation"));
			NavigationBar.SetValue(InetNavigationBar.LeftIconActionProperty, InetNavigationBar.NavigationAction.Back);
			NavigationBar.NavigationTheme = Theme.Light;
			NavigationBar.Title = Translate("inet_recPass_title");
			MainGrid.Children.Add(NavigationBar);

			var content = new Grid
			{
				Padding = new Thickness(16, 0, 16, 0),
				RowSpacing = 0,
				RowDefinitions =
				{
					FixedRow(15),
					AutoRow(),
					FixedRow(15),
					AutoRow(),
					FixedRow(15),
					FixedRow(55),
					FixedRow(15),
					FixedRow(55),
					FixedRow(15),
					AutoRow(),
					new RowDefinition { Height = GridLength.Star },
					FixedRow(15),
					AutoRow(),
					FixedRow(15),
					AutoRow(),
					FixedRow(25)
				}
			};

			var titleLabel = new InetLabel
			{
				Style = (Style)FindStaticResource("InetLabelGrayStyle"),
				Text = Translate("inet_resPass_title")
			};
			Grid.SetRow(titleLabel, 1);
			content.Children.Add(titleLabel);

			OldPassword = new InetEntry();
			Grid.SetRow(OldPassword, 3);
			OldPassword.Placeholder = Translate("inet_resPass_oldPassword");
			OldPassword.TextError = Translate("inet_field_required");
			OldPassword.SetValue(InetEntry.PasswordToggleIsVisibleProperty, true);
			OldPassword.SetValue(InetEntry.PasswordToggleIsActiveProperty, true);
			OldPassword.SetBinding(InetEntry.TextProperty, new Binding("OldPassword", BindingMode.TwoWay));
			OldPassword.Triggers.Add(CreateInvalidTrigger(
				new BindingCondition { Binding = new Binding("IsFocused", source: OldPassword), Value = "True" },
				new BindingCondition { Binding = new Binding("OldPasswordRule"), Value = "False" }));
			content.Children.Add(OldPassword);

			PasswordEntry = new InetEntry();
			Grid.SetRow(PasswordEntry, 5);
			PasswordEntry.Placeholder = Translate("inet_recPass_newPass");
			PasswordEntry.SetValue(InetEntry.PasswordToggleIsVisibleProperty, true);
			PasswordEntry.SetValue(InetEntry.PasswordToggleIsActiveProperty, true);
			PasswordEntry.SetBinding(InetEntry.TextProperty, new Binding("NewPassword", BindingMode.TwoWay));
			PasswordEntry.Triggers.Add(CreateInvalidTrigger(
				new BindingCondition { Binding = new Binding("IsFocused", source: PasswordEntry), Value = "True" },
				new BindingCondition { Binding = new Binding("FulfillsPasswordRules"), Value = "False" }));
			content.Children.Add(PasswordEntry);

			RepeatPasswordEntry = new InetEntry();
			Grid.SetRow(RepeatPasswordEntry, 7);
			RepeatPasswordEntry.SetValue(InetEntry.PasswordToggleIsVisibleProperty, true);
			RepeatPasswordEntry.SetValue(InetEntry.PasswordToggleIsActiveProperty, true);
			RepeatPasswordEntry.Placeholder = Translate("inet_recPass_repeatNewPass");
			RepeatPasswordEntry.TextError = Translate("inet_recPass_errorPass");
			RepeatPasswordEntry.SetBinding(InetEntry.IsEnabledEntryProperty, new Binding("FulfillsPasswordRules"));
			RepeatPasswordEntry.SetBinding(InetEntry.TextProperty, new Binding("RepeatPassword", BindingMode.TwoWay));
			RepeatPasswordEntry.Triggers.Add(CreateInvalidTrigger(
				new BindingCondition { Binding = new Binding("EqualPasswordsRule"), Value = "False" },
				new BindingCondition { Binding = new Binding("IsFocused", source: RepeatPasswordEntry), Value = "True" }));
			content.Children.Add(RepeatPasswordEntry);

			var repeatPasswordErrorLabel = new InetLabel();
			Grid.SetRow(repeatPasswordErrorLabel, 9);
			repeatPasswordErrorLabel.Style = (Style)FindStaticResource("InetLabelErrorStyle");
			repeatPasswordErrorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsValid", converter: inverseBooleanConverter, source: RepeatPasswordEntry));
			repeatPasswordErrorLabel.Text = Translate("inet_recPass_errorPass");
			content.Children.Add(repeatPasswordErrorLabel);

			var passwordRulesGrid = new Grid
			{
				RowSpacing = 0,
				RowDefinitions =
				{
					AutoRow(),
					AutoRow(),
					AutoRow(),
					AutoRow(),
					AutoRow(),
					AutoRow()
				}
			};
			Grid.SetRow(passwordRulesGrid, 9);
			passwordRulesGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFocused", converter: inverseBooleanConverter, source: RepeatPasswordEntry));

			var rulesTitleLabel = new InetLabel
			{
				Style = (Style)FindStaticResource("InetLabelGrayStyle"),
				Text = Translate("inet_recPass_title_validation")
			};
			Grid.SetRow(rulesTitleLabel, 0);
			passwordRulesGrid.Children.Add(rulesTitleLabel);

			var lengthRule = new InetLabelRule();
			Grid.SetRow(lengthRule, 1);
			lengthRule.SetBinding(InetLabelRule.IsValidProperty, new Binding("MinimumCharactersNumberRule"));
			lengthRule.SetBinding(InetLabelRule.TextProperty, new MultiBinding
			{
				StringFormat = Translate("inet_recPass_validationLength"),
				Bindings = { new Binding("UserData.MinimumLengthPassword") }
			});
			passwordRulesGrid.Children.Add(lengthRule);

			passwordRulesGrid.Children.Add(CreateRule(2, "OneLowercaseRule", "inet_recPass_validationLowercase"));
			passwordRulesGrid.Children.Add(CreateRule(3, "OneUppercaseRule", "inet_recPass_validationUppercase"));
			passwordRulesGrid.Children.Add(CreateRule(4, "OneNumberRule", "inet_recPass_validationNumbers"));

			var sensitiveDataLabel = new InetLabel();
			Grid.SetRow(sensitiveDataLabel, 5);
			sensitiveDataLabel.SetDynamicResource(Label.FontFamilyProperty, "FontFamilyItalicName");
			sensitiveDataLabel.Style = (Style)FindStaticResource("InetLabelGrayStyle");
			sensitiveDataLabel.Text = Translate("inet_recPass_validationSensitiveData");
			passwordRulesGrid.Children.Add(sensitiveDataLabel);
			content.Children.Add(passwordRulesGrid);

			var spacerGrid = new Grid
			{
				RowSpacing = 0,
				MinimumHeightRequest = 0
			};
			Grid.SetRow(spacerGrid, 6);
			content.Children.Add(spacerGrid);

			var sendButton = new InetButtonBlack { HorizontalOptions = LayoutOptions.Center };
			Grid.SetRow(sendButton, 12);
			sendButton.SetBinding(Button.CommandProperty, new Binding("SendCommand"));
			sendButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: inverseBooleanConverter));
			sendButton.SetBinding(Button.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: Translate("send")));
			content.Children.Add(sendButton);

			var supportContactLink = new InetHyperLinkLabel();
			Grid.SetRow(supportContactLink, 14);
			supportContactLink.Text = Translate("inet_support_email_contact");
			supportContactLink.Style = (Style)FindStaticResource("InetHyperLinkGrayStyle");
			supportContactLink.HorizontalTextAlignment = TextAlignment.Center;
			var supportContactTap = new TapGestureRecognizer();
			supportContactTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("EmailContactCommand"));
			supportContactLink.GestureRecognizers.Add(supportContactTap);
			content.Children.Add(supportContactLink);

			var scroll = new ScrollView { Content = content };
			Grid.SetRow(scroll, 1);
			MainGrid.Children.Add(scroll);

			var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			RegisterElement(nameScope, "MainGrid", MainGrid);
			RegisterElement(nameScope, "NavigationBar", NavigationBar);
			RegisterElement(nameScope, "OldPassword", OldPassword);
			RegisterElement(nameScope, "PasswordEntry", PasswordEntry);
			RegisterElement(nameScope, "RepeatPasswordEntry", RepeatPasswordEntry);

			Content = MainGrid;
		}

		private static RowDefinition AutoRow()
		{
			return new RowDefinition { Height = GridLength.Auto };
		}

		/// <summary>
		/// Height is in device-independent units, so FixedRow(55) gives each password entry a
		/// 55-unit row.
		/// </summary>
		private static RowDefinition FixedRow(double height)
		{
			return new RowDefinition { Height = new GridLength(height) };
		}

		private static string Translate(string key)
		{
			// ProvideValue gets a null service provider, so TranslateExtension must not need one.
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}

		private object FindStaticResource(string key)
		{
			object value;
			// Page resources are checked before application resources; a missing key yields null,
			// so the Style casts get null.
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return value;
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			return null;
		}

		private static MultiTrigger CreateInvalidTrigger(params Condition[] conditions)
		{
			var trigger = new MultiTrigger(typeof(InetEntry));
			foreach (var condition in conditions)
			{
				trigger.Conditions.Add(condition);
			}
			// An entry is marked invalid only while all of its conditions hold at once.
			trigger.Setters.Add(new Setter { Property = InetEntry.IsValidProperty, Value = false });
			return trigger;
		}

		/// <summary>
		/// Binds IsValid to the named context property and sets fixed translated text, unlike the
		/// length rule, whose text is formatted with the minimum length.
		/// </summary>
		private static InetLabelRule CreateRule(int row, string rulePath, string textKey)
		{
			var rule = new InetLabelRule();
			Grid.SetRow(rule, row);
			rule.SetBinding(InetLabelRule.IsValidProperty, new Binding(rulePath));
			rule.Text = Translate(textKey);
			return rule;
		}

		/// <summary>
		/// Registering under the field's own name lets FindByName on this page resolve the same
		/// element the field holds.
		/// </summary>
		private static void RegisterElement(INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName(name, element);
			// StyleId is only filled in when unset, so an existing StyleId is kept.
			if (element.StyleId == null)
			{
				element.StyleId = name;
			}
		}
	}
}
