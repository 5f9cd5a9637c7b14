/*
 * Reacts when the observations flow list finishes rendering, and builds in code the item template
 * for popular observation cards. Both methods read the page's BindingContext as a
 * BCHomePageViewModel. The render handler waits for the last observation column, detaches itself,
 * sets column expansion on the list for the selected option, and writes four animated totals back
 * to the view model. The template builder looks up colours and converters through
 * FindStaticResource, binds each element to a property of the list item, and wires two tap
 * handlers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.ContentViews.Popup;
using Brarovo.Solrivik.BoostTheChange.Controls;
using Brarovo.Solrivik.BoostTheChange.Helpers;
using Brarovo.Solrivik.BoostTheChange.Pages.Headers;
using Brarovo.Solrivik.BoostTheChange.Service.Managers;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls.CategorySelector;
using Brarovo.Solrivik.Comun.Controls.Extensions;
using Brarovo.INET.Core.Localization;
using Brarovo.INET.Mobile.Services.Managers;
using Brarovo.INET.Mobile.Services.Pages;
using Brarovo.Solrivik.Comun.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
	public partial class BCHomePage : BCHomePageXaml
	{
		/// <summary>
		/// Runs for each rendered column. The real work happens once, on the column whose index is
		/// the last observation. Example: with 5 observations it fires on index 4, because 4 + 1 ==
		/// 5.
		/// </summary>
		private void ObservationsFlowListView_FlowColumnRendered(object sender, FormsControls.ListView.FlowColumnRenderedEventArgs e)
		{
			var controllist = sender as FormsControls.ListView.FlowListView;
			// If Observations is null, Count() is lifted to null and the comparison is false, so
			// nothing runs and the handler stays attached.
			if (e.Index + 1 == ((BCHomePageViewModel)BindingContext).Observations?.Count())
			{
				// Unsubscribing first means later re-renders do not recompute the totals. Totals
				// then come from both lists: responses count items with HasResponse (for example 1
				// idea plus 2 observations gives 3), and views sum GroupTag.ObservationsCount over
				// ideas and observations.
				controllist.FlowColumnRendered -= ObservationsFlowListView_FlowColumnRendered;
				// An empty or null search value selects First expansion; any search text selects
				// None. Only the list matching SelectedOption is changed.
				if (string.IsNullOrEmpty(((BCHomePageViewModel)BindingContext).SearchedValue))
				{
					switch (((BCHomePageViewModel)BindingContext).SelectedOption)
					{
						// Options other than observations and ideas fall through both switches
						// without changing any list.
						case Comun.Enum.MostPopularOption.observations:
							ObservationsFlowListView.FlowColumnExpand = FormsControls.ListView.FlowColumnExpand.First;
							break;
						case Comun.Enum.MostPopularOption.ideas:
							IdeasFlowListView.FlowColumnExpand = FormsControls.ListView.FlowColumnExpand.First;
							break;

					}
				}
				else
				{
					switch (((BCHomePageViewModel)BindingContext).SelectedOption)
					{
						case Comun.Enum.MostPopularOption.observations:
							ObservationsFlowListView.FlowColumnExpand = FormsControls.ListView.FlowColumnExpand.None;
							break;
						case Comun.Enum.MostPopularOption.ideas:
							IdeasFlowListView.FlowColumnExpand = FormsControls.ListView.FlowColumnExpand.None;
							break;

					}
				}

				((BCHomePageViewModel)BindingContext).TotalObservationsCount = AnimationCountObservations((((BCHomePageViewModel)BindingContext).Observations).Count());
				((BCHomePageViewModel)BindingContext).TotalIdeasCount = AnimationCountIdeas((((BCHomePageViewModel)BindingContext).Ideas).Count());
				((BCHomePageViewModel)BindingContext).TotalResponsesCount = AnimationCountResponses((((BCHomePageViewModel)BindingContext).Ideas).Where(c => c.HasResponse).Count() + (((BCHomePageViewModel)BindingContext).Observations).Where(c => c.HasResponse).Count());
				((BCHomePageViewModel)BindingContext).TotalViewsCount = AnimationCountViews((((BCHomePageViewModel)BindingContext).Observations).Sum(c => c.GroupTag.ObservationsCount) + (((BCHomePageViewModel)BindingContext).Ideas).Sum(c => c.GroupTag.ObservationsCount));
			}
		}

		/// <summary>
		/// Checks the page's own resources before the application's, so a page-level key hides an
		/// application-level key of the same name. Returns null when neither has the key; callers
		/// cast the result directly.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			// Application.Current is checked because there may be no running application object,
			// for example when the page is built outside the app.
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}

		/// <summary>
		/// Returns the view used for each popular observation. A tap anywhere on the outer grid
		/// raises PopularObservationTapped. The group frame and the card frame share the outer
		/// grid's single cell, and the group frame is added first so it sits behind.
		/// </summary>
		private View CreatePopularObservationTemplate()
		{
			var observationGrid = new Grid();
			var observationTap = new TapGestureRecognizer();
			observationTap.Tapped += PopularObservationTapped;
			observationGrid.GestureRecognizers.Add(observationTap);

			// Its margin (5,5,0,0) against the card's (0,0,5,5) offsets it by 5 units down and
			// right. The result shows as a second card edge behind the main one.
			var groupFrame = new Frame
			{
				HasShadow = false,
				WidthRequest = 136,
				CornerRadius = 0,
				Padding = new Thickness(14),
				Margin = new Thickness(5, 5, 0, 0)
			};
			// The backing frame exists in every template but is shown only for items whose
			// HasGroup is true.
			groupFrame.SetBinding(VisualElement.IsVisibleProperty, "HasGroup");
			groupFrame.SetBinding(Frame.BorderColorProperty, "SelectedCategory.Color");
			groupFrame.SetBinding(VisualElement.BackgroundColorProperty, "SelectedCategory.BackgroundColor");
			observationGrid.Children.Add(groupFrame);

			// The card background is a fixed resource colour, while its border follows the item's
			// category colour.
			var cardFrame = new Frame
			{
				HasShadow = false,
				BackgroundColor = (Color)FindStaticResource("ColorBlackBoostTheChange"),
				WidthRequest = 136,
				CornerRadius = 0,
				Padding = new Thickness(14),
				Margin = new Thickness(0, 0, 5, 5)
			};
			cardFrame.SetBinding(Frame.BorderColorProperty, "SelectedCategory.Color");

			// Rows in order: thumbnail, category tag, description (Star, so it takes the remaining
			// height), and footer.
			var cardGrid = new Grid
			{
				RowSpacing = 0,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto }
				}
			};

			// The same transparent image is used for loading and for errors, so a missing
			// thumbnail leaves an empty 97-unit band rather than a broken-image icon.
			var thumbnailImage = new CachedImage
			{
				HeightRequest = 97,
				WidthRequest = 136,
				VerticalOptions = LayoutOptions.Start,
				Aspect = Aspect.AspectFill,
				ErrorPlaceholder = "transparent_pixel.png",
				LoadingPlaceholder = "transparent_pixel.png"
			};
			Grid.SetRow(thumbnailImage, 0);
			thumbnailImage.SetBinding(CachedImage.SourceProperty, "ImageThumbnail");
			cardGrid.Children.Add(thumbnailImage);

			var categoryFrame = new Frame
			{
				HasShadow = false,
				CornerRadius = 0,
				BackgroundColor = Color.Transparent,
				Padding = new Thickness(5, 4),
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(0, 16, 0, 0)
			};
			Grid.SetRow(categoryFrame, 1);
			categoryFrame.SetBinding(Frame.BorderColorProperty, "SelectedCategory.Color");

			var categoryLabel = new InetLabel
			{
				TextColor = (Color)FindStaticResource("ColorWhiteBoostTheChange"),
				VerticalTextAlignment = TextAlignment.Center,
				LineHeight = 1.14,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			// The subcategory name passes through the UpperCaseConverter resource. Fonts use
			// dynamic resources so they follow later changes to those resource keys.
			categoryLabel.SetBinding(Label.TextProperty, new Binding("SubCategoryItem.Name", converter: (IValueConverter)FindStaticResource("UpperCaseConverter")));
			categoryLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
			categoryLabel.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
			categoryFrame.Content = categoryLabel;
			cardGrid.Children.Add(categoryFrame);

			var descriptionLabel = new InetLabel
			{
				TextColor = (Color)FindStaticResource("ColorWhiteBoostTheChange"),
				LineHeight = 1.21,
				Margin = new Thickness(0, 8, 0, 0),
				LineBreakMode = LineBreakMode.TailTruncation,
				MaxLines = 3
			};
			// The original and translated descriptions share row 2 and switch visibility on the
			// same value.
			Grid.SetRow(descriptionLabel, 2);
			// Both labels bind IsVisible to TranslatedDescription through
			// NullOrEmptyBooleanConverter, with "false" here and "true" on the translated label.
			// Which label shows therefore depends on that converter's handling of its parameter.
			descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TranslatedDescription", converter: (IValueConverter)FindStaticResource("NullOrEmptyBooleanConverter"), converterParameter: "false"));
			descriptionLabel.SetBinding(Label.TextProperty, "Description");
			descriptionLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
			descriptionLabel.SetDynamicResource(Label.FontSizeProperty, "12HelveticaSize");
			cardGrid.Children.Add(descriptionLabel);

			var translatedDescriptionLabel = new InetLabel
			{
				TextColor = (Color)FindStaticResource("ColorWhiteBoostTheChange"),
				LineHeight = 1.21,
				Margin = new Thickness(0, 8, 0, 0),
				LineBreakMode = LineBreakMode.TailTruncation,
				MaxLines = 3
			};
			Grid.SetRow(translatedDescriptionLabel, 2);
			translatedDescriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TranslatedDescription", converter: (IValueConverter)FindStaticResource("NullOrEmptyBooleanConverter"), converterParameter: "true"));
			translatedDescriptionLabel.SetBinding(Label.TextProperty, "TranslatedDescription");
			translatedDescriptionLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
			translatedDescriptionLabel.SetDynamicResource(Label.FontSizeProperty, "12HelveticaSize");
			cardGrid.Children.Add(translatedDescriptionLabel);

			// Six footer columns: observation icon and count, idea icon and count, the response
			// icon in the Star column, then the translate area. The Star column pushes the last
			// column to the right edge.
			var footerGrid = new Grid
			{
				ColumnSpacing = 0,
				VerticalOptions = LayoutOptions.EndAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0, 12, 0, 0),
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};
			Grid.SetRow(footerGrid, 3);

			var observationIcon = new InetIcon
			{
				Margin = new Thickness(0, 2, 0, 0),
				VerticalOptions = LayoutOptions.End,
				Source = "ic_observation_bc_white",
				HeightRequest = 16,
				WidthRequest = 16,
				ThemeIsApplied = false
			};
			Grid.SetColumn(observationIcon, 0);
			footerGrid.Children.Add(observationIcon);

			var observationsCountLabel = new InetLabel
			{
				Margin = new Thickness(4, 4, 0, 0),
				LineHeight = 0.85,
				TextColor = (Color)FindStaticResource("ColorWhiteBoostTheChange"),
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(observationsCountLabel, 1);
			observationsCountLabel.SetDynamicResource(Label.FontSizeProperty, "11HelveticaSize");
			observationsCountLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
			// Counts are bound from the item's GroupTag, not from the item itself.
			observationsCountLabel.SetBinding(Label.TextProperty, "GroupTag.ObservationsCount");
			footerGrid.Children.Add(observationsCountLabel);

			var ideaIcon = new InetIcon
			{
				Margin = new Thickness(10, 0, 0, 0),
				Source = "ic_idea_bc_white",
				VerticalOptions = LayoutOptions.End,
				HeightRequest = 16,
				WidthRequest = 16,
				ThemeIsApplied = false
			};
			Grid.SetColumn(ideaIcon, 2);
			footerGrid.Children.Add(ideaIcon);

			var ideasCountLabel = new InetLabel
			{
				TextColor = (Color)FindStaticResource("ColorWhiteBoostTheChange"),
				Margin = new Thickness(4, 4, 0, 0),
				LineHeight = 0.85,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(ideasCountLabel, 3);
			ideasCountLabel.SetDynamicResource(Label.FontSizeProperty, "11HelveticaSize");
			ideasCountLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
			ideasCountLabel.SetBinding(Label.TextProperty, "GroupTag.IdeasCount");
			footerGrid.Children.Add(ideasCountLabel);

			// ScaleX -1 mirrors the comment icon horizontally. It is hidden unless HasResponse is
			// true.
			var responseIcon = new InetIcon
			{
				Margin = new Thickness(4, 3, 0, 0),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = "ic_comment_bc_white",
				HeightRequest = 16,
				WidthRequest = 16,
				ThemeIsApplied = false,
				ScaleX = -1
			};
			Grid.SetColumn(responseIcon, 4);
			responseIcon.SetBinding(VisualElement.IsVisibleProperty, "HasResponse");
			footerGrid.Children.Add(responseIcon);

			// The padding widens the translate tap target around the 19-unit icon.
			var translateGrid = new Grid
			{
				Padding = new Thickness(4, 0)
			};
			Grid.SetColumn(translateGrid, 5);
			translateGrid.SetBinding(VisualElement.IsVisibleProperty, "Translatable");
			var translateTap = new TapGestureRecognizer();
			// This recognizer is on the inner grid, separate from the card-wide
			// PopularObservationTapped recognizer on the outer grid.
			translateTap.Tapped += TranslatePopularObservationTapped;
			translateGrid.GestureRecognizers.Add(translateTap);

			// Negative right and bottom margins pull the icon toward the footer's outer corner,
			// partly cancelling the grid's 4-unit padding.
			var translateIcon = new InetIcon
			{
				Margin = new Thickness(0, 0, -4, -4),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = "ic_translatable_bc_white",
				HeightRequest = 19,
				WidthRequest = 19,
				ThemeIsApplied = false
			};
			translateGrid.Children.Add(translateIcon);
			footerGrid.Children.Add(translateGrid);

			// Footer elements are added to the card grid last. The card frame then goes into the
			// outer grid after the group frame, which keeps it drawn on top.
			cardGrid.Children.Add(footerGrid);
			cardFrame.Content = cardGrid;
			observationGrid.Children.Add(cardFrame);

			return observationGrid;
		}
	}
}
