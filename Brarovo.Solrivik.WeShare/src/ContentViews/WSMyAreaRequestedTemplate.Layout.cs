/*
 * Builds a card in code for one requested activity, bound to its item: a header with category,
 * name and detail rows, a 181-unit-high image, and a status strip. The pending, rejected and
 * approved banners stack in one cell, and each is shown by its own flag on the item. A close icon
 * in that cell sends the item to a remove command. Static helpers build the repeated rows, labels
 * and triggers that react to NumberOfPeople.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WSMyAreaRequestedTemplate :Grid
	{
		public WSMyAreaRequestedTemplate()
		{
		    InitializeComponent();
		}

		/// <summary>
		/// Location and online rows share detail row 3, and their visibility is bound to
		/// IsOnlineActivity and its inverse.
		/// </summary>
		private void InitializeComponent()
		{
			var upperCaseConverter = new UpperCaseConverter();
			var inverseBooleanConverter = new InverseBooleanConverter();

			Resources = new ResourceDictionary
			{
				{ "UpperCaseConverter", upperCaseConverter },
				{ "InverseBooleanConverter", inverseBooleanConverter }
			};
			Margin = new Thickness(27, 0, 27, 32);
			RowSpacing = 0;
			SetDynamicResource(BackgroundColorProperty, "ColorLightGrayWeShare");
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			RowDefinitions.Add(new RowDefinition { Height = new GridLength(181) });
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Header: category, name and details
			var headerGrid = new Grid
			{
				RowSpacing = 0,
				Margin = new Thickness(26, 26, 26, 25)
			};
			Grid.SetRow(headerGrid, 0);
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var categoryLabel = new WeShareLabelBold
			{
				FontSize = 14,
				Margin = new Thickness(0, 0, 0, 12),
				LetterSpacing = 0.15f,
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.MiddleTruncation,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(categoryLabel, 0);
			categoryLabel.SetBinding(Label.TextProperty, new Binding("Advertisement.Category.Name", converter: upperCaseConverter));
			categoryLabel.SetDynamicResource(Label.TextColorProperty, "ColorBorderGrayWeShare");
			headerGrid.Children.Add(categoryLabel);

			var eventNameLabel = new WeShareLabelBold
			{
				TextColor = AppColor("ColorRegularBlackWeShare"),
				FontSize = 21,
				Margin = new Thickness(0, 0, 0, 25),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(eventNameLabel, 1);
			eventNameLabel.SetBinding(Label.TextProperty, "Advertisement.EventName");
			headerGrid.Children.Add(eventNameLabel);

			var detailsGrid = new Grid { RowSpacing = 2.1 };
			Grid.SetRow(detailsGrid, 2);
			detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var dateLabel = CreateInfoLabel();
			dateLabel.SetBinding(Label.TextProperty, "Advertisement.TimeFormattedResultsPage");
			detailsGrid.Children.Add(CreateInfoRow(0, CreateInfoIcon("ic_weshare_calendar"), dateLabel));

			var vacanciesLabel = CreateInfoLabel();
			vacanciesLabel.SetBinding(Label.TextProperty, new MultiBinding
			{
				StringFormat = Translate("weshare_activity_result_vacancies"),
				Bindings =
				{
					new Binding("Advertisement.Assistants"),
					new Binding("Advertisement.Vacancies")
				}
			});
			detailsGrid.Children.Add(CreateInfoRow(2, CreateInfoIcon("ic_weshare_seat"), vacanciesLabel));

			var locationLabel = CreateInfoLabel();
			locationLabel.SetBinding(Label.TextProperty, "Advertisement.LocationAddress");
			var locationGrid = CreateInfoRow(3, CreateInfoIcon("ic_location_activity.png"), locationLabel);
			locationGrid.SetBinding(IsVisibleProperty, new Binding("Advertisement.IsOnlineActivity", converter: inverseBooleanConverter));
			detailsGrid.Children.Add(locationGrid);

			var onlineIconGrid = new Grid { Padding = new Thickness(2) };
			onlineIconGrid.Children.Add(CreateInfoIcon("ic_online_gray"));
			var onlineLabel = CreateInfoLabel();
			onlineLabel.Text = Translate("weshare_publish_online_activity");
			var onlineGrid = CreateInfoRow(3, onlineIconGrid, onlineLabel);
			onlineGrid.SetBinding(IsVisibleProperty, "Advertisement.IsOnlineActivity");
			detailsGrid.Children.Add(onlineGrid);

			var languagesLabel = CreateInfoLabel();
			languagesLabel.SetBinding(Label.TextProperty, "Advertisement.StringLanguages");
			var languagesGrid = CreateInfoRow(4, CreateInfoIcon("icn_globe"), languagesLabel);
			languagesGrid.SetBinding(IsVisibleProperty, "Advertisement.IsLanguageActivity");
			detailsGrid.Children.Add(languagesGrid);

			headerGrid.Children.Add(detailsGrid);
			Children.Add(headerGrid);

			// Header image
			var headerImage = new FFImageLoading.Forms.CachedImage
			{
				Aspect = Aspect.AspectFill,
				ErrorPlaceholder = ImageSource.FromFile("no_photo.png"),
				LoadingPlaceholder = ImageSource.FromFile("transparent_pixel.png")
			};
			Grid.SetRow(headerImage, 1);
			headerImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Advertisement.HeaderImage");
			Children.Add(headerImage);

			// Request status banners and remove button
			var statusGrid = new Grid { RowSpacing = 0 };
			Grid.SetRow(statusGrid, 2);

			var pendingGrid = new Grid
			{
				HeightRequest = 50,
				BackgroundColor = AppColor("ColorRegularGoldWeShare"),
				Padding = new Thickness(0, 10),
				RowSpacing = 0
			};
			pendingGrid.SetBinding(IsVisibleProperty, "IsPending");
			var pendingTitleGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(pendingTitleGrid, 0);
			Grid.SetRowSpan(pendingTitleGrid, 1);
			pendingTitleGrid.Triggers.Add(CreateSinglePersonTrigger(typeof(Grid), Grid.RowSpanProperty, 2));
			var pendingLabel = CreateStatusLabel("weshare_generic_lbl_pending", upperCaseConverter);
			pendingLabel.VerticalTextAlignment = TextAlignment.Center;
			pendingTitleGrid.Children.Add(pendingLabel);
			pendingGrid.Children.Add(pendingTitleGrid);
			pendingGrid.Children.Add(CreatePlacesLabel());
			statusGrid.Children.Add(pendingGrid);

			var rejectedGrid = new Grid
			{
				HeightRequest = 50,
				RowSpacing = 0,
				Padding = new Thickness(0, 10),
				BackgroundColor = AppColor("ColorRegularRedWeShare")
			};
			rejectedGrid.SetBinding(IsVisibleProperty, "IsRejected");
			var rejectedTitleGrid = new Grid
			{
				ColumnSpacing = 0,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(rejectedTitleGrid, 0);
			rejectedTitleGrid.Triggers.Add(CreateSinglePersonTrigger(typeof(Grid), Grid.RowSpanProperty, 2));
			var rejectedLabel = CreateStatusLabel("weshare_generic_lbl_rejected", upperCaseConverter);
			rejectedLabel.VerticalTextAlignment = TextAlignment.Center;
			rejectedTitleGrid.Children.Add(rejectedLabel);
			rejectedGrid.Children.Add(rejectedTitleGrid);
			rejectedGrid.Children.Add(CreatePlacesLabel());
			statusGrid.Children.Add(rejectedGrid);

			var approvedGrid = new Grid
			{
				HeightRequest = 50,
				RowSpacing = 0,
				Padding = new Thickness(0, 10),
				BackgroundColor = AppColor("ColorRegularGreenWeShare")
			};
			approvedGrid.SetBinding(IsVisibleProperty, "IsApproved");
			var approvedTitleGrid = new Grid
			{
				ColumnSpacing = 0,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(approvedTitleGrid, 0);
			approvedTitleGrid.Triggers.Add(CreateSinglePersonTrigger(typeof(Grid), Grid.RowSpanProperty, 2));
			var approvedLabel = CreateStatusLabel("weshare_generic_lbl_approved", upperCaseConverter);
			Grid.SetRowSpan(approvedLabel, 1);
			approvedLabel.HorizontalOptions = LayoutOptions.Center;
			approvedTitleGrid.Children.Add(approvedLabel);
			approvedGrid.Children.Add(approvedTitleGrid);
			approvedGrid.Children.Add(CreatePlacesLabel());
			statusGrid.Children.Add(approvedGrid);

			var removeGrid = new Grid
			{
				RowSpacing = 0,
				HorizontalOptions = LayoutOptions.End,
				Padding = new Thickness(16, 23, 16, 23),
				VerticalOptions = LayoutOptions.Start
			};
			removeGrid.Triggers.Add(new MultiTrigger(typeof(Grid))
			{
				Conditions =
				{
					new BindingCondition { Binding = new Binding("IsApproved"), Value = "true" },
					new BindingCondition { Binding = new Binding("IsExpressRequest"), Value = "true" }
				},
				Setters =
				{
					new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(16, 15, 16, 35) }
				}
			});
			var removeTap = new TapGestureRecognizer();
			removeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentBindingContext.OnRemoveTappedCommand", source: this));
			removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
			removeGrid.GestureRecognizers.Add(removeTap);
			removeGrid.Children.Add(new WeShareIcon
			{
				Source = ImageSource.FromFile("ic_close_white"),
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			});
			statusGrid.Children.Add(removeGrid);

			Children.Add(statusGrid);
		}

		private static Color AppColor(string key)
		{
			// Throws if the application resources lack the key or hold a non-Color value under it.
			return (Color)Application.Current.Resources[key];
		}

		private static string Translate(string key)
		{
			// Calls the markup extension directly with no service provider.
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}

		private static Image CreateInfoIcon(string source)
		{
			return new Image
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit,
				Source = ImageSource.FromFile(source)
			};
		}

		private static WeShareLabel CreateInfoLabel()
		{
			return new WeShareLabel
			{
				TextColor = AppColor("ColorRegularBlackWeShare"),
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
		}

		/// <summary>
		/// Sets the row on the returned grid so that callers only add it: a 20-unit icon column,
		/// and the label takes the rest.
		/// </summary>
		private static Grid CreateInfoRow(int row, View icon, View label)
		{
			var grid = new Grid();
			Grid.SetRow(grid, row);
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			Grid.SetColumn(icon, 0);
			grid.Children.Add(icon);
			Grid.SetColumn(label, 1);
			grid.Children.Add(label);
			return grid;
		}

		private static DataTrigger CreateSinglePersonTrigger(Type targetType, BindableProperty property, object value)
		{
			// The setter applies while NumberOfPeople equals 1 and is undone otherwise.
			return new DataTrigger(targetType)
			{
				Binding = new Binding("NumberOfPeople"),
				Value = "1",
				Setters = { new Setter { Property = property, Value = value } }
			};
		}

		private static WeShareLabelBold CreateStatusLabel(string textKey, IValueConverter upperCaseConverter)
		{
			var label = new WeShareLabelBold
			{
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.White,
				LetterSpacing = 0.15f
			};
			label.SetBinding(Label.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: Translate(textKey)));
			return label;
		}

		private static WeShareLabel CreatePlacesLabel()
		{
			var label = new WeShareLabel
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.White
			};
			Grid.SetRow(label, 1);
			// With one person, this label hides and the title trigger spans both rows, so the
			// title fills the banner.
			label.Triggers.Add(CreateSinglePersonTrigger(typeof(WeShareLabel), VisualElement.IsVisibleProperty, false));
			label.SetBinding(Label.TextProperty, new MultiBinding
			{
				StringFormat = Translate("weshare_activity_places"),
				Bindings = { new Binding("NumberOfPeople") }
			});
			return label;
		}
	}
}
