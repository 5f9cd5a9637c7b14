/*
 * Builds in code the visual tree for one participation row: a timeline column with a vertical line
 * and a point, and a card holding a status badge, an optional translate button and a title with an
 * arrow. DataTemplate calls LoadDataTemplate as a factory, so each row gets its own tree. Bindings
 * without a source resolve against the row's item, while those with source root reach the page's
 * BindingContext. The badge colours come from MultiTriggers over CanParticipate and
 * StatusIsOngoing, and colours and converters are looked up page-first through FindResource.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
	public partial class BCProjectDetailPage : BCProjectDetailPageXaml
	{
		/// <summary>
		/// The participation row of the status groups, built by the row template below.
		/// </summary>
		public DataTemplate ParticipationItemTemplate => new DataTemplate(new ParticipationTemplates.ParticipationRowTemplate { root = this }.LoadDataTemplate);

		private sealed partial class ParticipationTemplates
		{
			internal sealed partial class ParticipationRowTemplate
			{
				/// <summary>
				/// Set by the object initializer in ParticipationItemTemplate; FindResource, the
				/// command bindings and the translate tap handler all dereference it, so it must be
				/// set before LoadDataTemplate runs.
				/// </summary>
				internal BCProjectDetailPage root;

				/// <summary>
				/// Runs once per created row and returns the root Grid; nothing is cached between
				/// calls, so resource lookups and trigger construction repeat for every row.
				/// </summary>
				internal object LoadDataTemplate()
				{
					var itemGrid = new Grid { ColumnSpacing = 0d, RowSpacing = 0d };

					var openParticipationTap = new TapGestureRecognizer();
					// The row's BindingContext is the item, so the command is reached through the
					// page's BindingContext via root, while the parameter "." passes the tapped
					// item itself.
					openParticipationTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenParticipationDetailPageCommand", source: root));
					openParticipationTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
					itemGrid.GestureRecognizers.Add(openParticipationTap);
					// The fixed 40-unit column holds the timeline line and point; the star column
					// gives the card the remaining width.
					itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
					itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

					var timelineLine = new BoxView
					{
						HorizontalOptions = LayoutOptions.Center,
						WidthRequest = 1d,
						Margin = new Thickness(0d, 1d, 0d, 0d)
					};
					Grid.SetColumn(timelineLine, 0);
					// IsLastItem goes through InverseBooleanConverter, so the line is hidden on
					// the last row and the timeline does not run past it.
					timelineLine.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLastItem", converter: (IValueConverter)FindResource("InverseBooleanConverter")));
					timelineLine.BackgroundColor = (Color)FindResource("ColorWhiteBoostTheChange");
					itemGrid.Children.Add(timelineLine);

					// Added after the line in the same column, so it is drawn on top of it at the
					// column's top edge.
					var timelinePoint = new InetIcon
					{
						HorizontalOptions = LayoutOptions.Center,
						VerticalOptions = LayoutOptions.Start
					};
					Grid.SetColumn(timelinePoint, 0);
					timelinePoint.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_hollow_point_bc_white"));
					timelinePoint.ThemeIsApplied = false;
					timelinePoint.WidthRequest = 8d;
					timelinePoint.HeightRequest = 8d;
					itemGrid.Children.Add(timelinePoint);

					var card = new Frame
					{
						HasShadow = false,
						Padding = new Thickness(2d),
						Margin = new Thickness(0d, 0d, 16d, 16d)
					};
					Grid.SetColumn(card, 1);
					// Every card's border follows the page project's selected category colour
					// rather than anything on the row item.
					card.SetBinding(Frame.BorderColorProperty, new Binding("BindingContext.ProjectItem.SelectedCategory.Color", source: root));
					card.BackgroundColor = (Color)FindResource("ColorBlackBoostTheChange");
					card.CornerRadius = 0f;

					var cardContent = new Grid { Padding = new Thickness(0d, 0d, 0d, 20d) };
					cardContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
					cardContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

					var header = new Grid
					{
						Margin = new Thickness(16d, 0d, 6d, 0d),
						RowSpacing = 0d
					};
					Grid.SetRow(header, 0);
					header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
					header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

					var statusFrame = new Frame
					{
						CornerRadius = 0f,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						VerticalOptions = LayoutOptions.Center,
						HeightRequest = 20d,
						Margin = new Thickness(0d, 16d, 0d, 0d),
						Padding = new Thickness(6d, 0d),
						HasShadow = false
					};
					Grid.SetColumn(statusFrame, 0);

					// Three status cases are styled: participating (CanParticipate true,
					// StatusIsOngoing false), ongoing (false, true) and finished (false, false).
					// When both are true, no trigger matches and the frame keeps its initial look.
					var participatingTrigger = CreateStatusTrigger(typeof(Frame), "true", "false");
					// A Binding used as a setter value keeps the badge in step with the category
					// colour while the trigger is active.
					participatingTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = new Binding("BindingContext.ProjectItem.SelectedCategory.Color", source: root) });
					participatingTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new Binding("BindingContext.ProjectItem.SelectedCategory.Color", source: root) });
					statusFrame.Triggers.Add(participatingTrigger);

					var ongoingTrigger = CreateStatusTrigger(typeof(Frame), "false", "true");
					ongoingTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = FindResource("ColorWhiteBoostTheChange") });
					ongoingTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("ColorWhiteBoostTheChange") });
					statusFrame.Triggers.Add(ongoingTrigger);

					var finishedTrigger = CreateStatusTrigger(typeof(Frame), "false", "false");
					finishedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = FindResource("ColorWhiteBoostTheChange") });
					finishedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("ColorBlackBoostTheChange") });
					statusFrame.Triggers.Add(finishedTrigger);

					var statusLabel = new InetLabel { HeightRequest = 12d };
					statusLabel.SetBinding(Label.TextProperty, new Binding("Status"));
					statusLabel.HorizontalTextAlignment = TextAlignment.Start;
					statusLabel.VerticalTextAlignment = TextAlignment.Center;
					// Dynamic resources are looked up by key and follow later changes to those
					// resources, unlike the one-time FindResource values.
					statusLabel.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
					statusLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
					statusLabel.LineBreakMode = LineBreakMode.TailTruncation;
					statusLabel.MaxLines = 1;

					// These label triggers use the same three conditions as the frame triggers, so
					// the text is black on a category-coloured or white badge and white on a black
					// one.
					var participatingTextTrigger = CreateStatusTrigger(typeof(InetLabel), "true", "false");
					participatingTextTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("ColorBlackBoostTheChange") });
					statusLabel.Triggers.Add(participatingTextTrigger);

					var ongoingTextTrigger = CreateStatusTrigger(typeof(InetLabel), "false", "true");
					ongoingTextTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("ColorBlackBoostTheChange") });
					statusLabel.Triggers.Add(ongoingTextTrigger);

					var finishedTextTrigger = CreateStatusTrigger(typeof(InetLabel), "false", "false");
					finishedTextTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("ColorWhiteBoostTheChange") });
					statusLabel.Triggers.Add(finishedTextTrigger);

					statusFrame.Content = statusLabel;
					header.Children.Add(statusFrame);

					var translateButton = new Grid
					{
						Padding = new Thickness(0d, 2d, 0d, 10d),
						HorizontalOptions = LayoutOptions.EndAndExpand
					};
					Grid.SetColumn(translateButton, 1);
					// The button is shown only when the item's Translatable is true.
					translateButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Translatable"));
					var translateTap = new TapGestureRecognizer();
					// Each row attaches the page's own handler, so every row's tap gesture keeps a
					// reference to the page.
					translateTap.Tapped += new EventHandler(root.TranslateParticipationTapped);
					translateButton.GestureRecognizers.Add(translateTap);

					var translateIcon = new InetIcon { HorizontalOptions = LayoutOptions.EndAndExpand };
					translateIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_translatable_bc_white"));
					translateIcon.HeightRequest = 18d;
					translateIcon.WidthRequest = 18d;
					translateIcon.ThemeIsApplied = false;
					translateButton.Children.Add(translateIcon);
					header.Children.Add(translateButton);
					cardContent.Children.Add(header);

					var titleRow = new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						Padding = new Thickness(16d, 2d, 16d, 0d),
						Spacing = 0d
					};
					Grid.SetRow(titleRow, 1);

					var titles = new Grid();
					// The same converter is applied here to Title with "true" as the parameter, so
					// the converter's result decides whether the whole title block is shown.
					titles.SetBinding(VisualElement.IsVisibleProperty, new Binding("Title", converter: (IValueConverter)FindResource("NullOrEmptyBooleanConverter"), converterParameter: "true"));

					var titleLabel = new InetLabel();
					// Both labels sit in the same cell of titles and bind IsVisible to
					// TranslatedTitle through the same converter with opposite parameters, "false"
					// here and "true" below, so the original title and its translation take turns
					// in that cell.
					titleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TranslatedTitle", converter: (IValueConverter)FindResource("NullOrEmptyBooleanConverter"), converterParameter: "false"));
					titleLabel.TextColor = (Color)FindResource("ColorWhiteBoostTheChange");
					titleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
					titleLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");
					titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
					titleLabel.HorizontalOptions = LayoutOptions.Start;
					titleLabel.LineHeight = 1.4;
					titles.Children.Add(titleLabel);

					var translatedTitleLabel = new InetLabel();
					translatedTitleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TranslatedTitle", converter: (IValueConverter)FindResource("NullOrEmptyBooleanConverter"), converterParameter: "true"));
					translatedTitleLabel.TextColor = (Color)FindResource("ColorWhiteBoostTheChange");
					translatedTitleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
					translatedTitleLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");
					translatedTitleLabel.SetBinding(Label.TextProperty, new Binding("TranslatedTitle"));
					translatedTitleLabel.HorizontalOptions = LayoutOptions.Start;
					translatedTitleLabel.LineHeight = 1.4;
					titles.Children.Add(translatedTitleLabel);
					titleRow.Children.Add(titles);

					// The negative top margin lifts the 24-unit arrow so that it sits higher
					// against the title text.
					var arrowIcon = new InetIcon
					{
						Margin = new Thickness(0d, -4d, 0d, 0d),
						HorizontalOptions = LayoutOptions.EndAndExpand
					};
					arrowIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_arrow_right_bc_white"));
					arrowIcon.HeightRequest = 24d;
					arrowIcon.WidthRequest = 24d;
					arrowIcon.ThemeIsApplied = false;
					titleRow.Children.Add(arrowIcon);
					cardContent.Children.Add(titleRow);

					card.Content = cardContent;
					itemGrid.Children.Add(card);
					return itemGrid;
				}

				/// <summary>
				/// Creates a MultiTrigger that applies only while both bound values match the given
				/// strings; callers add the setters. targetType must match the element the trigger
				/// is attached to, which here is Frame or InetLabel.
				/// </summary>
				private static MultiTrigger CreateStatusTrigger(Type targetType, string canParticipate, string statusIsOngoing)
				{
					var trigger = new MultiTrigger(targetType);
					trigger.Conditions.Add(new BindingCondition { Binding = new Binding("CanParticipate"), Value = canParticipate });
					trigger.Conditions.Add(new BindingCondition { Binding = new Binding("StatusIsOngoing"), Value = statusIsOngoing });
					return trigger;
				}

				/// <summary>
				/// Looks up the page's own Resources first and then falls back to the
				/// application-wide dictionary. If the key is found in neither, that indexer
				/// throws, and callers cast the result directly, for example to Color or
				/// IValueConverter.
				/// </summary>
				private object FindResource(string key)
				{
					if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
						return value;
					return Application.Current.Resources[key];
				}
			}
		}
	}
}
