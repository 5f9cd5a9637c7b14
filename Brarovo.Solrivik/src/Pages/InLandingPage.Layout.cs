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
			var __resource0 = new ResourceDictionary();
			var navigationBar = new InetNavigationBar();
			var __listHeader0 = new Grid();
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

			this.Resources = __resource0;
			__resource0.Add("UpperCaseConverter", upperCaseConverter);
			SetValue(NavigationPage.HasNavigationBarProperty, false);
			SetValue(VisualElement.BackgroundColorProperty, Color.White);
			Resources = __resource0;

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

			__listHeader0.Padding = new Thickness(10, 0, 10, 20);
			__listHeader0.RowSpacing = 0d;
			__listHeader0.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			__listHeader0.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			__listHeader0.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			__listHeader0.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var __label0 = new InetLabel();
			Grid.SetRow(__label0, 0);
			__label0.HorizontalOptions = LayoutOptions.Center;
			__label0.HorizontalTextAlignment = TextAlignment.Center;
			__label0.SetBinding(Label.TextProperty, new Binding("PageData.LandingData.Title"));
			__label0.Style = (Style)Application.Current.Resources["SolrivikTitleBoldStyle"];
			__label0.FontSize = 18;
			__label0.Margin = new Thickness(0d, 15d);
			__listHeader0.Children.Add(__label0);

			var __bindablestacklayout0 = new BindableStackLayout();
			Grid.SetRow(__bindablestacklayout0, 1);
			__bindablestacklayout0.SetBinding(BindableStackLayout.ItemsSourceProperty, new Binding("PageData.LandingData.Headers"));
			__bindablestacklayout0.Margin = new Thickness(0, 0, 0, 15);
			var __datatemplate0 = new DataTemplate();
			var headersTemplate = new HeadersTemplate
			{
				parentValues = new object[] { __datatemplate0, __bindablestacklayout0, __listHeader0, list, content, this },
				root = this
			};
			((IDataTemplate)__datatemplate0).LoadTemplate = headersTemplate.LoadDataTemplate;
			__bindablestacklayout0.SetValue(BindableStackLayout.ItemTemplateProperty, __datatemplate0);
			__listHeader0.Children.Add(__bindablestacklayout0);

			var __bindablestacklayout1 = new BindableStackLayout();
			Grid.SetRow(__bindablestacklayout1, 2);
			__bindablestacklayout1.Spacing = 0d;
			__bindablestacklayout1.SetBinding(BindableStackLayout.ItemsSourceProperty, new Binding("PageData.Pills"));
			var __datatemplate1 = new DataTemplate();
			var pillsTemplate = new PillsTemplate
			{
				parentValues = new object[] { __datatemplate1, __bindablestacklayout1, __listHeader0, list, content, this },
				root = this
			};
			((IDataTemplate)__datatemplate1).LoadTemplate = pillsTemplate.LoadDataTemplate;
			__bindablestacklayout1.SetValue(BindableStackLayout.ItemTemplateProperty, __datatemplate1);
			__listHeader0.Children.Add(__bindablestacklayout1);

			var __bindablestacklayout2 = new BindableStackLayout();
			Grid.SetRow(__bindablestacklayout2, 3);
			__bindablestacklayout2.SetBinding(BindableStackLayout.ItemsSourceProperty, new Binding("PageData.LandingData.Footers"));
			__bindablestacklayout2.Margin = new Thickness(0, 20, 0, 0);
			var __datatemplate2 = new DataTemplate();
			var footersTemplate = new FootersTemplate
			{
				parentValues = new object[] { __datatemplate2, __bindablestacklayout2, __listHeader0, list, content, this },
				root = this
			};
			((IDataTemplate)__datatemplate2).LoadTemplate = footersTemplate.LoadDataTemplate;
			__bindablestacklayout2.SetValue(BindableStackLayout.ItemTemplateProperty, __datatemplate2);
			__listHeader0.Children.Add(__bindablestacklayout2);

			list.Header = __listHeader0;
			content.Children.Add(list);
			SetValue(ContentPage.ContentProperty, content);
		}
	}
}
