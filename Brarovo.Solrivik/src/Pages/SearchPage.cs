namespace Brarovo.Solrivik.Pages {
	using Management;
	using Settings;
	using System;
	using UI.Effects;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using static System.Math;

	[XamlFilePath("Pages/Search/SearchPage.xaml")]

	public partial class SearchPage : SearchPageXaml {
	}
}
