/*
 * Builds the search page's view tree in code. A navigation bar row sits over a content grid that
 * holds the search box, an info label, three tappable tabs and three stacked result lists. Each
 * list gets the same bindings from BindList and a no-results header from CreateNoResultsHeader.
 * Each list's item template loader receives the page and its enclosing containers. Data, list
 * visibility and commands come from binding paths on the binding context.
 */
using System;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SearchPage : SearchPageXaml
	{
		/// <summary>
		/// Resources is assigned before any FindStaticResource call. One converter instance is kept
		/// in a local so all three no-results headers share it.
		/// </summary>
		private void InitializeComponent()
		{
			var emptyCollectionToBooleanConverter = new EmptyCollectionToBooleanConverter();
			Resources = new ResourceDictionary
			{
				{ "EmptyCollectionToBooleanConverter", emptyCollectionToBooleanConverter },
				{ "NullOrEmptyBooleanConverter", new NullOrEmptyBooleanConverter() },
				{ "StringCaseConverter", new StringCaseConverter() }
			};

			thisSearchPage = this;
			NavigationPage.SetHasNavigationBar(this, false);
			BackgroundColor = Color.White;

			var rootGrid = new Grid();
			CompressedLayout.SetIsHeadless(rootGrid, true);
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			NavigationBar = new InetNavigationBar();
			Grid.SetRow(NavigationBar, 0);
			NavigationBar.SetBinding(InetNavigationBar.NavigationPageProperty, "Navigation");
			NavigationBar.SetValue(InetNavigationBar.LeftIconActionProperty, InetNavigationBar.NavigationAction.Back);
			NavigationBar.SetValue(InetNavigationBar.ShowLogoProperty, true);
			NavigationBar.NavigationTheme = Theme.Light;
			rootGrid.Children.Add(NavigationBar);

			var contentGrid = new Grid
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 0
			};
			Grid.SetRow(contentGrid, 1);
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			// Search box with search icon, entry and clear button
			var searchGrid = new Grid
			{
				Padding = new Thickness(15, 5, 5, 5),
				ColumnSpacing = 0
			};
			Grid.SetRow(searchGrid, 0);
			searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

			var searchBorder = new Border();
			Grid.SetColumn(searchBorder, 0);
			searchBorder.SetValue(Border.BorderColorProperty, Color.Black);
			searchBorder.SetValue(Border.BorderWidthProperty, 1f);

			var searchBoxGrid = new Grid();
			searchBoxGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			searchBoxGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var searchIconGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn(searchIconGrid, 0);
			var searchTap = new TapGestureRecognizer();
			searchTap.Tapped += SearchPressedEvent;
			searchIconGrid.GestureRecognizers.Add(searchTap);
			searchIconGrid.Children.Add(new CachedImage
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = 20,
				RetryCount = 0,
				Margin = new Thickness(10),
				Source = ImageSource.FromFile("ic_search.png")
			});
			searchBoxGrid.Children.Add(searchIconGrid);

			SearchEntry = new InetSearchEntry
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Keyboard = Keyboard.Chat
			};
			Grid.SetColumn(SearchEntry, 1);
			SearchEntry.SetBinding(Entry.TextProperty, "TextSearch", BindingMode.TwoWay);
			SearchEntry.Placeholder = Translate("inet_search_inputHint");
			SearchEntry.Style = (Style)FindStaticResource("ISBorderlessEntryStyle");
			SearchEntry.Margin = new Thickness(0, 0, 10, 0);
			searchBoxGrid.Children.Add(SearchEntry);

			searchBorder.SetValue(ContentView.ContentProperty, searchBoxGrid);
			searchGrid.Children.Add(searchBorder);

			var deleteGrid = new Grid();
			Grid.SetColumn(deleteGrid, 1);
			var deleteTap = new TapGestureRecognizer();
			deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, "DeleteSearchCommand");
			deleteGrid.GestureRecognizers.Add(deleteTap);
			deleteGrid.Children.Add(new CachedImage
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = 15,
				HeightRequest = 15,
				RetryCount = 0,
				Source = ImageSource.FromFile("ic_close.png")
			});
			searchGrid.Children.Add(deleteGrid);
			contentGrid.Children.Add(searchGrid);

			var infoLabel = new InetLabel
			{
				HorizontalTextAlignment = TextAlignment.Center,
				Text = Translate("inet_search_infoText"),
				TextColor = (Color)FindStaticResource("ColorGrayInet"),
				Margin = new Thickness(15, 20, 15, 12)
			};
			Grid.SetRow(infoLabel, 1);
			contentGrid.Children.Add(infoLabel);

			// Tabs
			var tabsGrid = new Grid
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 0
			};
			Grid.SetRow(tabsGrid, 2);
			tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
			tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });
			tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.33, GridUnitType.Star) });

			textTabPeople = new UnderlineLabel();
			gridTabPeople = CreateTab(textTabPeople, 0, "inet_search_people_title", OnTabPeopleTapped);
			tabsGrid.Children.Add(gridTabPeople);

			textTabStores = new UnderlineLabel();
			gridTabStores = CreateTab(textTabStores, 1, "inet_search_stores_title", OnTabStoresTapped);
			tabsGrid.Children.Add(gridTabStores);

			textTabNews = new UnderlineLabel();
			gridTabNews = CreateTab(textTabNews, 2, "inet_search_news_title", OnTabNewsTapped);
			tabsGrid.Children.Add(gridTabNews);

			contentGrid.Children.Add(tabsGrid);

			// Result lists
			var listsGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0, 2, 0, 0)
			};
			Grid.SetRow(listsGrid, 3);

			FlowListViewPeople = new FlowListView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.White,
				FlowRowBackgroundColor = Color.White
			};
			BindList(FlowListViewPeople, "ListPeopleIsVisible", "SearchPeopleData.PeopleDataItems", "PeopleIsRefreshing", "PeopleRefreshCommand", "PeopleItemAppearingCommand");
			FlowListViewPeople.Header = CreateNoResultsHeader(FlowListViewPeople, emptyCollectionToBooleanConverter);
			var peopleTemplateLoader = new PeopleItemTemplate { root = this };
			var peopleTemplate = new DataTemplate(peopleTemplateLoader.LoadDataTemplate);
			peopleTemplateLoader.parentValues = new object[] { peopleTemplate, FlowListViewPeople, listsGrid, contentGrid, rootGrid, this };
			FlowListViewPeople.FlowColumnTemplate = peopleTemplate;
			listsGrid.Children.Add(FlowListViewPeople);

			FlowListViewStores = new FlowListView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.White,
				FlowRowBackgroundColor = Color.White
			};
			BindList(FlowListViewStores, "ListStoresIsVisible", "SearchStoreData.StoreDataItems", "StoresIsRefreshing", "StoresRefreshCommand", "StoresItemAppearingCommand");
			FlowListViewStores.Header = CreateNoResultsHeader(FlowListViewStores, emptyCollectionToBooleanConverter);
			var storeTemplateLoader = new StoreItemTemplate { root = this };
			var storeTemplate = new DataTemplate(storeTemplateLoader.LoadDataTemplate);
			storeTemplateLoader.parentValues = new object[] { storeTemplate, FlowListViewStores, listsGrid, contentGrid, rootGrid, this };
			FlowListViewStores.FlowColumnTemplate = storeTemplate;
			listsGrid.Children.Add(FlowListViewStores);

			FlowListViewNews = new FlowListView
			{
				PauseImageLoadingWhenScrollingInAndroid = true
			};
			BindList(FlowListViewNews, "ListNewsIsVisible", "SearchNewsData.NewsDataItems", "NewsIsRefreshing", "NewsRefreshCommand", "NewsItemAppearingCommand");
			FlowListViewNews.SetBinding(FlowListView.FlowItemTappedCommandProperty, "NewsItemTappedCommand");
			FlowListViewNews.Header = CreateNoResultsHeader(FlowListViewNews, emptyCollectionToBooleanConverter);
			var newsTemplateLoader = new NewsItemTemplate { root = this };
			var newsTemplate = new DataTemplate(newsTemplateLoader.LoadDataTemplate);
			newsTemplateLoader.parentValues = new object[] { newsTemplate, FlowListViewNews, listsGrid, contentGrid, rootGrid, this };
			FlowListViewNews.FlowColumnTemplate = newsTemplate;
			listsGrid.Children.Add(FlowListViewNews);

			contentGrid.Children.Add(listsGrid);
			rootGrid.Children.Add(contentGrid);

			Content = rootGrid;
		}

		private Grid CreateTab(UnderlineLabel label, int column, string titleKey, EventHandler tapped)
		{
			var tab = new Grid
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				RowSpacing = 0,
				Padding = new Thickness(5)
			};
			Grid.SetColumn(tab, column);
			var tap = new TapGestureRecognizer();
			tap.Tapped += tapped;
			tab.GestureRecognizers.Add(tap);

			label.HorizontalTextAlignment = TextAlignment.Center;
			label.SetDynamicResource(Label.FontSizeProperty, "16SerifSize");
			label.SetDynamicResource(Label.FontFamilyProperty, "SerifFontFamilyName");
			label.TextColor = (Color)FindStaticResource("ColorGrayInet");
			label.Text = Translate(titleKey);
			tab.Children.Add(label);
			return tab;
		}

		private static void BindList(FlowListView list, string isVisiblePath, string itemsPath, string isRefreshingPath, string refreshCommandPath, string itemAppearingPath)
		{
			list.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
			// A single column makes each item span the full row.
			list.FlowColumnCount = 1;
			list.SeparatorVisibility = SeparatorVisibility.None;
			list.HasUnevenRows = true;
			list.SetBinding(FlowListView.FlowItemsSourceProperty, itemsPath);
			list.IsPullToRefreshEnabled = true;
			list.SetBinding(ListView.IsRefreshingProperty, isRefreshingPath);
			list.SetBinding(ListView.RefreshCommandProperty, refreshCommandPath);
			list.SetBinding(FlowListView.FlowItemAppearingCommandProperty, itemAppearingPath);
		}

		private static Grid CreateNoResultsHeader(FlowListView list, IValueConverter emptyCollectionConverter)
		{
			var header = new Grid
			{
				Padding = new Thickness(10, 0, 10, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			var noResultsLabel = new InetLabel
			{
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = 18,
				TextColor = Color.Black,
				Text = Translate("inet_search_noResults")
			};
			// The source is the list itself rather than the page context, so the label follows the
			// list's current items through the empty-collection converter.
			noResultsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("FlowItemsSource", converter: emptyCollectionConverter, source: list));
			header.Children.Add(noResultsLabel);
			return header;
		}

		private static string Translate(string key)
		{
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}

		private object FindStaticResource(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			// Falls back to application resources and returns null when neither dictionary has the
			// key; callers that cast the result to Color then throw.
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
