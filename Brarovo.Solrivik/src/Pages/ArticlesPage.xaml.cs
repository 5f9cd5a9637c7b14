/*
 * Loads the article list through the binding context when the page first appears, and loads again
 * when the third-to-last item scrolls into view while the context reports HasUpdate. Each time the
 * page appears, a new pull-to-refresh command is set, and disappearing is passed on to the list
 * view.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Model;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Extensions;
using System.Runtime.CompilerServices;
using Brarovo.Solrivik.Comun.Localization;

namespace Brarovo.Solrivik.Pages
{
    ///<summary>
    ///  Class: ArticlesPage
    ///  Page to show articles list
    /// <summary>
    public partial class ArticlesPage : ArticlesPageXaml
    {
        ///<summary>
        ///  ArticlesPage constructor
        ///  Initialize component
        /// <summary>
        public ArticlesPage()
        {
            InitializeComponent();
        }

        ///<summary>
        ///  OnFirstAppearing event
        ///  Get article list
        /// <summary>
        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            GetArticleList();
        }

        ///<summary>
        ///  OnAppearing event
        ///  Set refresh command
        /// <summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The command is rebuilt on every appearance and only delegates to the binding
            // context's RefreshData.
            ArticleListView.RefreshCommand = new Command(() => BindingContext.RefreshData());
        }


        ///<summary>
        ///  OnDisappearing event
        ///  Notify the list
        /// <summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ArticleListView.OnDisappearing();
        }

        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (this.BindingContext.HasUpdate)
            {
                // With 20 items, Count() - 3 is 17, so loading starts when the 18th item appears;
                // with fewer than 3 items the index is negative, ElementAtOrDefault gives null,
                // and nothing loads.
                if (e.Item as ArticleItem != null && this.BindingContext.ArticlesItem != null && this.BindingContext.ArticlesItem.ElementAtOrDefault(this.BindingContext.ArticlesItem.Count() - 3) == e.Item)
                {
                    GetArticleList();
                }
            }            
        }


        private void GetArticleList()
        {
            // Both the first load and scroll-triggered loads pass 0 here.
            BindingContext.GetArticleListAsync(0);
        }
     }
}
