using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Effects;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.Behaviors;
using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Utils;
using Brarovo.Solrivik.InStories.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISSearchPage : ISSearchPageXaml, IDisposable
    {
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            thisISSearchPageXaml = this;

            Resources = new ResourceDictionary();
            Resources.Add("StringCaseConverter", new StringCaseConverter());
            NavigationPage.SetHasNavigationBar(this, false);
            SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            Behaviors.Add(new ISSwipeBackBehavior());

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            NavigationBar = new InStoriesNavigationBar();
            Grid.SetRow(NavigationBar, 0);
            NavigationBar.SetBinding(InStoriesNavigationBar.NavigationPageProperty, "Navigation");
            NavigationBar.SetValue(InStoriesNavigationBar.HasLeftIconProperty, true);
            rootGrid.Children.Add(NavigationBar);

            MainGrid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d };
            Grid.SetRow(MainGrid, 1);
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60d) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24d, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(327d, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24d, GridUnitType.Star) });

            var searchGrid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorGrayLight"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40d,
                Margin = new Thickness(0d, 12d, 0d, 8d),
                ColumnSpacing = 0d,
                RowSpacing = 0d
            };
            Grid.SetRow(searchGrid, 0);
            Grid.SetColumn(searchGrid, 1);

            SearchEntry = new InStoriesSearchEntry
            {
                Margin = new Thickness(12d, 0d, 0d, 0d),
                Keyboard = Keyboard.Chat,
                IsSpellCheckEnabled = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black
            };
            SearchEntry.SetBinding(Entry.TextProperty, "SearchText", BindingMode.TwoWay);
            SearchEntry.Placeholder = (string)new TranslateExtension { Text = "inet_search_inputHint" }.ProvideValue(null);
            SearchEntry.SetDynamicResource(Entry.FontSizeProperty, "16MonumentGroteskSize");
            SearchEntry.SetDynamicResource(Entry.FontFamilyProperty, "ABCMonumentGroteskMedium");
            SearchEntry.Effects.Add(new RemovePaddingEffect());
            searchGrid.Children.Add(SearchEntry);
            MainGrid.Children.Add(searchGrid);

            NoResultsLabel = new InStoriesLabel
            {
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0d, 8d, 0d, 0d),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(NoResultsLabel, 1);
            Grid.SetColumn(NoResultsLabel, 1);
            NoResultsLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            NoResultsLabel.Text = (string)new TranslateExtension { Text = "is_search_description" }.ProvideValue(null);
            NoResultsLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
            NoResultsLabel.SetDynamicResource(Label.FontSizeProperty, "14MonumentGroteskSize");
            NoResultsLabel.SetBinding(VisualElement.IsVisibleProperty, "InfoVisible");
            MainGrid.Children.Add(NoResultsLabel);

            FlowListViewHashtag = new ScrollableFlowListView();
            Grid.SetRow(FlowListViewHashtag, 1);
            Grid.SetColumnSpan(FlowListViewHashtag, 3);
            FlowListViewHashtag.SetValue(global::DLToolkit.Forms.Controls.FlowListView.FlowColumnCountProperty, (int?)1);
            FlowListViewHashtag.SetValue(ListView.SeparatorVisibilityProperty, SeparatorVisibility.None);
            FlowListViewHashtag.SetValue(ListView.HasUnevenRowsProperty, true);
            FlowListViewHashtag.SetBinding(global::DLToolkit.Forms.Controls.FlowListView.FlowItemsSourceProperty, "TagItems");
            FlowListViewHashtag.SetBinding(global::Brarovo.Solrivik.Comun.Controls.FlowListView.FlowLastItemAppearingCommandProperty, "LoadMoreTagsCommand");
            FlowListViewHashtag.SetValue(global::Brarovo.Solrivik.Comun.Controls.FlowListView.FlowLastItemAppearingOffsetProperty, 3);
            FlowListViewHashtag.SetBinding(global::DLToolkit.Forms.Controls.FlowListView.FlowItemTappedCommandProperty, "SearchHashtagItemCommand");
            FlowListViewHashtag.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            FlowListViewHashtag.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            FlowListViewHashtag.SetBinding(VisualElement.IsVisibleProperty, "ListHashtagsVisible");
            var hashtagTemplate = new DataTemplate();
            ((IDataTemplate)hashtagTemplate).LoadTemplate = new HashtagRowTemplate
            {
                parentValues = new object[] { hashtagTemplate, FlowListViewHashtag, MainGrid, rootGrid, this },
                root = this
            }.LoadDataTemplate;
            FlowListViewHashtag.SetValue(global::DLToolkit.Forms.Controls.FlowListView.FlowColumnTemplateProperty, hashtagTemplate);
            MainGrid.Children.Add(FlowListViewHashtag);

            FlowListView = new ScrollableFlowListView();
            Grid.SetRow(FlowListView, 1);
            Grid.SetColumnSpan(FlowListView, 3);
            FlowListView.SetValue(global::DLToolkit.Forms.Controls.FlowListView.FlowColumnCountProperty, (int?)1);
            FlowListView.SetValue(ListView.SeparatorVisibilityProperty, SeparatorVisibility.None);
            FlowListView.SetValue(ListView.HasUnevenRowsProperty, true);
            FlowListView.SetBinding(global::DLToolkit.Forms.Controls.FlowListView.FlowItemsSourceProperty, "SearchPeopleData.PeopleDataItems");
            FlowListView.SetBinding(global::DLToolkit.Forms.Controls.FlowListView.FlowItemTappedCommandProperty, "SearchItemCommand");
            FlowListView.SetBinding(global::Brarovo.Solrivik.Comun.Controls.FlowListView.FlowLastItemAppearingCommandProperty, "LoadMorePersonsCommand");
            FlowListView.SetValue(global::Brarovo.Solrivik.Comun.Controls.FlowListView.FlowLastItemAppearingOffsetProperty, 3);
            FlowListView.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            FlowListView.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            FlowListView.SetBinding(VisualElement.IsVisibleProperty, "ListPeopleVisible");
            var peopleTemplate = new DataTemplate();
            ((IDataTemplate)peopleTemplate).LoadTemplate = new PersonRowTemplate
            {
                parentValues = new object[] { peopleTemplate, FlowListView, MainGrid, rootGrid, this },
                root = this
            }.LoadDataTemplate;
            FlowListView.SetValue(global::DLToolkit.Forms.Controls.FlowListView.FlowColumnTemplateProperty, peopleTemplate);
            MainGrid.Children.Add(FlowListView);

            rootGrid.Children.Add(MainGrid);
            Content = rootGrid;
        }
    }
}
