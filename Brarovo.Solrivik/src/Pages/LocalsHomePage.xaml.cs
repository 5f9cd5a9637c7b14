/*
 * Code-behind for the locals page. On each appearance it restores the header's horizontal scroll,
 * marks locals as the current site, reloads the view model's data unless OnFirstAppearing has just
 * set the flag, and subscribes to the selection event. On disappearing it notifies the article
 * list and unsubscribes the handler.
 */
using System;
using System.Threading.Tasks;
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Brarovo.Solrivik.ContentViews.InetNavigationBar;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocalsHomePage
    {
        /// <summary>
        /// Set by OnFirstAppearing and cleared at the end of OnAppearing, so it holds for at most
        /// one OnAppearing call.
        /// </summary>
        bool isFirstAppearing;

        public LocalsHomePage()
        {
            
            InitializeComponent();

        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            isFirstAppearing = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext?.LocalsHeaderItem != null)
                LocalsHeaderView.ScrollTo(BindingContext.LocalsHeaderItem.CurrentScrollX);

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.LocalsValue;

            if (!isFirstAppearing) 
                BindingContext?.InitializePageAsync().ConfigureAwait(false);

            if(BindingContext != null)
            {
                // Removing before adding keeps a single subscription if the page appears again
                // without disappearing.
                BindingContext.OnSelectedElement -= BindingContext_OnSelectedElement;
                BindingContext.OnSelectedElement += BindingContext_OnSelectedElement;
            }

            isFirstAppearing = false;
        }

        private void BindingContext_OnSelectedElement(object sender, EventArgs e)
        {
            double index = 0;

            if (BindingContext?.LocalsHeaderItem != null)
            {
                // Sections are treated as equal width: a 300-wide header with 3 sections gives
                // 100, so a selected section at index 2 scrolls to 200.
                double widthSection = LocalsHeaderView.Children[1].Width / BindingContext.LocalsHeaderItem.SectionItems.Count;

                foreach (LocalsSectionItem section in BindingContext.LocalsHeaderItem.SectionItems)
                {
                    if (section.IsSelected)
                    {
                        LocalsHeaderView.ScrollTo(widthSection * index);
                    }

                    index++;
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            LocalsArticlesFlowListView.OnDisappearing();

            BindingContext.OnSelectedElement -= BindingContext_OnSelectedElement;
        }
    }
}
