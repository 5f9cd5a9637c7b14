/*
 * Builds side-menu entries from the advertisement categories. Parent categories are replaced by
 * their subcategories, and each activated category becomes an upper-cased, translated menu item.
 * Each item routes to the advertisement list and carries the category id and name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.Service;
using Brarovo.Solrivik.Tablon.Service.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = Brarovo.Solrivik.Tablon.Model.MenuItem;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBMenuViewModel : TBBaseViewModel
    {
        private readonly IAdvertisementService advertisementService;

        public TBMenuViewModel()
        {
            advertisementService = DependencyService.Get<IAdvertisementService>();
        }

        public TBRootPage Root { get; set; }

        public const string MenuListPropertyName = "MenuList";
        private ObservableCollection<MenuItem> menuList;
        public ObservableCollection<MenuItem> MenuList
        {
            get
            {
                return menuList;
            }
            set
            {
                SetProperty
                    (ref this.menuList, value, MenuListPropertyName);
            }
        }

        public async Task<ObservableCollection<MenuItem>> GetCategoriesMenuAsync()
        {
            ObservableCollection<MenuItem> categoriesMenuList = new ObservableCollection<MenuItem>();

            var categories = await advertisementService.GetAllCategoriesAsync();
            if (categories != null)
            {
                // ToList takes a snapshot so the source list can be changed inside the loop. Only
                // one level is flattened and the children are moved behind the rest, so [A(A1,
                // A2), B] becomes [B, A1, A2]. Children that have subcategories of their own are
                // not expanded.
                foreach (var category in categories.Where(c => c.Categories != null && c.Categories.Any()).ToList())
                {
                    categories.Remove(category);
                    categories.AddRange(category.Categories);
                }

                // Only the first activated category gets HasSeparator, so just one item carries a
                // separator.
                var firstItem = true;

                foreach (var category in categories)
                {
                    if (category.Activated == true)
                    {
                        // The name is translated into the current app language. The title is
                        // upper-cased, but the translation passed in Parameters keeps its case.
                        var categoryName = category.Name.GetTranslatedText(LocalizeService.GetLanguage());

                        categoriesMenuList.Add(
                            new MenuItem
                            {
                                Title = categoryName.ToUpperCase(),
                                Icon = string.Empty,
                                HasIcon = false,
                                Route = "tbAdvertisements",
                                Parameters = new[] { category.Id, categoryName },
                                HasSeparator = firstItem
                            });

                        firstItem = false;
                    }
                }
            }

            // When the service returns null, the menu is empty.
            return categoriesMenuList;
        }

    }
}
