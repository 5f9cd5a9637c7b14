/*
 * Builds one tappable banner per content item in the page's main grid once the view model has
 * loaded, and opens a rich-text detail page for the tapped item. OnAppearing awaits
 * InitializeAsync on the BindingContext before building, so the banners reflect the loaded
 * ContentItems. Each banner's tap recognizer carries its ContentItem as the command parameter. The
 * handler reads that item back and hands it, with this page's Title, to the next page's view
 * model.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacilitiesDetailPage : FacilitiesDetailPageXaml
    {
        /// <summary>
        /// Holds only the views and rows this page adds to MainGrid, so a later run can remove
        /// exactly those and leave the grid's own row 0 alone.
        /// </summary>
        private readonly List<View> contentViews = new List<View>();
        private readonly List<RowDefinition> contentRows = new List<RowDefinition>();
        public FacilitiesDetailPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await BindingContext?.InitializeAsync();

            CreateContentsViewData();
        }

        /// <summary>
        /// Each content item gets its own row in MainGrid, starting at row 1 because row 0 holds
        /// the BindableStackLayout. Runs on every OnAppearing, so rows from a previous run are
        /// removed before the current ones are added.
        /// </summary>
        private void CreateContentsViewData()
        {
            foreach (var view in contentViews)
                this.MainGrid.Children.Remove(view);
            foreach (var rowDefinition in contentRows)
                this.MainGrid.RowDefinitions.Remove(rowDefinition);
            contentViews.Clear();
            contentRows.Clear();
            // With no items, the old banners are still gone and MainGrid keeps only its own rows.
            if (BindingContext.ContentItems == null)
                return;

            int row = 1;
            foreach(ContentItem item in BindingContext.ContentItems)
            {
                // Star height splits the leftover height evenly, so three items each get a third.
                var contentRow = new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) };
                contentRows.Add(contentRow);
                this.MainGrid.RowDefinitions.Add(contentRow);

                var tapGestureRecognizer = new TapGestureRecognizer() { CommandParameter = item };
                tapGestureRecognizer.Tapped += TapShowRichTextHandler;
                var gridTemporal = new Grid() { RowSpacing = 0, GestureRecognizers = { tapGestureRecognizer } };
                gridTemporal.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                // Only the first of these three rows receives content; the 3-unit and auto rows
                // stay empty here.
                gridTemporal.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(3, GridUnitType.Absolute) });
                gridTemporal.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

                var innerGrid = new Grid { VerticalOptions = LayoutOptions.CenterAndExpand, Padding = new Thickness(0, 15), BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["ColorSearchEntrySeparator"] };
                // A null item or title gives a label with no text.
                var label = new InetLabel { Text = item?.TitleRev1?.ToUpperCase(), TextColor = Color.Black, HorizontalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, FontFamily = Application.Current.Resources["FontFamilyName"] as OnPlatform<string>, FontSize = 18 };
                innerGrid.Children.Add(label);

                gridTemporal.Children.Add(innerGrid, 0, 0);

                contentViews.Add(gridTemporal);
                // Row numbering follows the item order: the first item goes to row 1, the second
                // to row 2.
                this.MainGrid.Children.Add(gridTemporal, 0, row);

                row++;
            }
        }

        private void TapShowRichTextHandler(object sender, EventArgs e)
        {
            // Parameter is the ContentItem stored on the recognizer when the banner was built.
            var tappedArgs = e as TappedEventArgs;
            Navigation.PushAsync(new FacilitiesContentHtmlDetailPage() { BindingContext = new FacilitiesContentHtmlDetailViewModel(tappedArgs.Parameter as ContentItem) { Title = Title} });
        }
    }
}
