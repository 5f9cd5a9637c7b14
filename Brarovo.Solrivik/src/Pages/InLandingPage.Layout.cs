using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;

namespace Brarovo.Solrivik.Pages
{
	[XamlFilePath("Pages/InLanding/InLandingPage.xaml")]
	public partial class InLandingPage : Brarovo.Solrivik.Pages.InLandingPageXaml
	{
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent()
		{
			var upperCaseConverter = new UpperCaseConverter();
			var resources = new ResourceDictionary();
			var navigationBar = new InetNavigationBar();
			var listHeader = new Grid();
			var list = new FlowListView();
			var content = new Grid();

			var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("thisInLandingPage", this);
			if (StyleId == null)
			{
				StyleId = "thisInLandingPage";
			}
			nameScope.RegisterName("NavigationBar", navigationBar);
			if (navigationBar.StyleId == null)
			{
				navigationBar.StyleId = "NavigationBar";
			}
			thisInLandingPage = this;
			NavigationBar = navigationBar;

			this.Resources = resources;
			resources.Add("UpperCaseConverter", upperCaseConverter);
			SetValue(NavigationPage.HasNavigationBarProperty, false);
			SetValue(VisualElement.BackgroundColorProperty, Color.White);
			Resources = resources;

			content.RowSpacing = 0d;
			CompressedLayout.SetIsHeadless(content, true);
			content.BackgroundColor = Color.Transparent;
			content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			Grid.SetRow(navigationBar, 0);
			navigationBar.SetBinding(InetNavigationBar.NavigationPageProperty, new Binding("Navigation"));
			navigationBar.SetValue(InetNavigationBar.LeftIconActionProperty, InetNavigationBar.NavigationAction.Home);
			navigationBar.SetValue(InetNavigationBar.RightIconActionProperty, InetNavigationBar.NavigationAction.Search);
			navigationBar.SetValue(InetNavigationBar.ShowLogoProperty, false);
			navigationBar.SetBinding(InetNavigationBar.TitleProperty, new Binding("Title"));
			navigationBar.NavigationTheme = Theme.Light;
			content.Children.Add(navigationBar);

			Grid.SetRow(list, 1);
			list.HorizontalOptions = LayoutOptions.FillAndExpand;
			list.VerticalOptions = LayoutOptions.FillAndExpand;
			list.IsPullToRefreshEnabled = true;
			list.SetBinding(ListView.RefreshCommandProperty, new Binding("RefreshCommand"));
			list.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));

			listHeader.Padding = new Thickness(10, 0, 10, 20);
			listHeader.RowSpacing = 0d;
			listHeader.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			listHeader.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			listHeader.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			listHeader.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var titleLabel = new InetLabel();
			Grid.SetRow(titleLabel, 0);
			titleLabel.HorizontalOptions = LayoutOptions.Center;
			titleLabel.HorizontalTextAlignment = TextAlignment.Center;
			titleLabel.SetBinding(Label.TextProperty, new Binding("PageData.LandingData.Title"));
			titleLabel.Style = (Style)Application.Current.Resources["SolrivikTitleBoldStyle"];
			titleLabel.FontSize = 18;
			titleLabel.Margin = new Thickness(0d, 15d);
			listHeader.Children.Add(titleLabel);

			var headersLayout = new BindableStackLayout();
			Grid.SetRow(headersLayout, 1);
			headersLayout.SetBinding(BindableStackLayout.ItemsSourceProperty, new Binding("PageData.LandingData.Headers"));
			headersLayout.Margin = new Thickness(0, 0, 0, 15);
			var headersDataTemplate = new DataTemplate();
			var headersTemplate = new HeadersTemplate
			{
				parentValues = new object[] { headersDataTemplate, headersLayout, listHeader, list, content, this },
				root = this
			};
			((IDataTemplate)headersDataTemplate).LoadTemplate = headersTemplate.LoadDataTemplate;
			headersLayout.SetValue(BindableStackLayout.ItemTemplateProperty, headersDataTemplate);
			listHeader.Children.Add(headersLayout);

			var pillsLayout = new BindableStackLayout();
			Grid.SetRow(pillsLayout, 2);
			pillsLayout.Spacing = 0d;
			pillsLayout.SetBinding(BindableStackLayout.ItemsSourceProperty, new Binding("PageData.Pills"));
			var pillsDataTemplate = new DataTemplate();
			var pillsTemplate = new PillsTemplate
			{
				parentValues = new object[] { pillsDataTemplate, pillsLayout, listHeader, list, content, this },
				root = this
			};
			((IDataTemplate)pillsDataTemplate).LoadTemplate = pillsTemplate.LoadDataTemplate;
			pillsLayout.SetValue(BindableStackLayout.ItemTemplateProperty, pillsDataTemplate);
			listHeader.Children.Add(pillsLayout);

			var footersLayout = new BindableStackLayout();
			Grid.SetRow(footersLayout, 3);
			footersLayout.SetBinding(BindableStackLayout.ItemsSourceProperty, new Binding("PageData.LandingData.Footers"));
			footersLayout.Margin = new Thickness(0, 20, 0, 0);
			var footersDataTemplate = new DataTemplate();
			var footersTemplate = new FootersTemplate
			{
				parentValues = new object[] { footersDataTemplate, footersLayout, listHeader, list, content, this },
				root = this
			};
			((IDataTemplate)footersDataTemplate).LoadTemplate = footersTemplate.LoadDataTemplate;
			footersLayout.SetValue(BindableStackLayout.ItemTemplateProperty, footersDataTemplate);
			listHeader.Children.Add(footersLayout);

			list.Header = listHeader;
			content.Children.Add(list);
			SetValue(ContentPage.ContentProperty, content);
		}
	}
}
