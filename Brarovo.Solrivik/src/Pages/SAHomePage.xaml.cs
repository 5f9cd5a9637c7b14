/*
 * Code-behind for a page that keeps two horizontally scrolling header strips in step with its view
 * model's selection. OnAppearing restores the saved scroll offset, marks this site as current,
 * re-runs page initialization only when isFirstAppearing is not set, and subscribes to the
 * selection event. OnDisappearing forwards the event to the article list and unsubscribes.
 */
using System;
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class SAHomePage : SAHomePageXaml
    {
        /// <summary>
        /// Set by OnFirstAppearing and cleared at the end of every OnAppearing, so only an
        /// appearance that follows OnFirstAppearing skips InitializePageAsync.
        /// </summary>
        private bool isFirstAppearing;

        public SAHomePage()
        {
            InitializeComponent();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            this.isFirstAppearing = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (this.BindingContext?.SAHeaderItem != null)
            {
                this.SAHeaderView.ScrollTo(this.BindingContext.SAHeaderItem.CurrentScrollX);
            }

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.SAValue;

            if (!this.isFirstAppearing)
            {
                // Not awaited, so OnAppearing carries on before initialization completes.
                this.BindingContext.InitializePageAsync().ConfigureAwait(false);
            }

            if (this.BindingContext != null)
            {
                // Removing before adding keeps exactly one subscription however many times the
                // page reappears.
                this.BindingContext.OnSelectedElement -= this.BindingContext_OnSelectedElement;
                this.BindingContext.OnSelectedElement += this.BindingContext_OnSelectedElement;
            }

            this.isFirstAppearing = false;
        }

        private void BindingContext_OnSelectedElement(object sender, EventArgs e)
        {
            double sectionIndex = 0;
            double collectionSectionIndex = 0;

            if (this.BindingContext?.SAHeaderItem != null)
            {
                // Each section gets an equal slice of the second child's width, e.g. width 300
                // with 4 items gives 75, so index 2 scrolls to 150. With no items the loop never
                // runs.
                var separationSectionX = this.SAHeaderView.Children[1].Width / this.BindingContext.SAHeaderItem.SectionItems.Count;

                foreach (var item in this.BindingContext.SAHeaderItem.SectionItems)
                {
                    // If several items are selected, each scrolls in turn and the last one wins.
                    if (item.IsSelected)
                    {
                        this.SAHeaderView.ScrollTo(separationSectionX * sectionIndex);
                    }

                    sectionIndex++;
                }

                if (this.BindingContext.SAIsCollectionPage && this.BindingContext.SACollectionSectionItems != null)
                {
                    var separationSectionCollectionX = this.SACollectionSectionView.Children[1].Width / this.BindingContext.SACollectionSectionItems.Count;

                    foreach (var collectionItem in this.BindingContext.SACollectionSectionItems)
                    {
                        if (collectionItem.IsSelected)
                        {
                            this.SACollectionSectionView.ScrollTo(separationSectionCollectionX * collectionSectionIndex);
                        }

                        collectionSectionIndex++;
                    }
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.SAArticlesFlowListView.OnDisappearing();
            // Pairs with the subscription in OnAppearing so a hidden page stops reacting to
            // selection.
            this.BindingContext.OnSelectedElement -= this.BindingContext_OnSelectedElement;
        }
    }
}
