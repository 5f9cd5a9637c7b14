/*
 * Builds the side menu from InetGlobals.Menu, splitting it into favourites and the remaining items
 * according to the favourite ids stored in preferences, and lets two items trade favourite slots.
 * The constructor leaves both collections null, so LoadMenu must run before they are read, and it
 * rebuilds them from scratch each time. SwapItems only changes Position values and the stored id
 * list, so the visible collections show a swap after the next LoadMenu. OnCloseMenu raises
 * CloseMenu for whoever hosts the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Utils;

using System.Collections.ObjectModel;

namespace Brarovo.Solrivik.ViewModels
{
    public class MenuViewModel : BaseViewModel
    {

        #region events

        public event EventHandler CloseMenu;
        #endregion


        #region virtual methods

        public virtual void OnCloseMenu()
        {
            if (CloseMenu != null) CloseMenu(this, new EventArgs());
        }
        #endregion

        #region Fields

        private ObservableCollection<InetMenuItem> favoriteMenuItems;
        private ObservableCollection<InetMenuItem> menuItems;

        #endregion
        #region Properties

        public ObservableCollection<InetMenuItem> FavoriteMenuItems
        {
            get { return favoriteMenuItems; }
            set { SetProperty(ref favoriteMenuItems, value); }
        }

        public ObservableCollection<InetMenuItem> MenuItems
        {
            get { return menuItems; }
            set { SetProperty(ref menuItems, value); }
        }

        #endregion



        public MenuViewModel() : base()
        {

        }

        public void LoadMenu()
        {
            // Fresh collections are assigned through the setters, so repeated calls do not
            // duplicate items and bound views receive the new lists.
            MenuItems = new ObservableCollection<InetMenuItem>();
            FavoriteMenuItems = new ObservableCollection<InetMenuItem>();

            if (InetGlobals.Menu != null)
            {
                foreach (var item in InetGlobals.Menu)
                {
                    MenuItems.Add(item);
                }

                //Comprobar si existen favoritos
                IList<long> listaFav = new long[InetMenuConstants.TOTAL_FAVORITES];
                if (PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_USER_FAVORITES))
                {
                    listaFav = PreferencesServiceFacade.GetKey<IList<long>>(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_USER_FAVORITES);

                    // The stored favourites take their slots (1 to 4) as positions, the other items 0.
                    foreach (var item in InetGlobals.Menu)
                    {
                        item.Position = listaFav.IndexOf(item.Id) + 1;
                    }

                    // Walking the stored ids in slot order keeps FavoriteMenuItems in slot order,
                    // and removing each one from MenuItems keeps every item in only one list.
                    foreach (var itemId in listaFav)
                    {
                        var item = InetGlobals.Menu.FirstOrDefault(x => x.Id == itemId);
                        FavoriteMenuItems.Add(item);
                        MenuItems.Remove(item);
                    }
                }
            }
        }

        private ObservableCollection<InetMenuItem> GetListForItem(InetMenuItem item)
        {
            if (item.Position == 0) return MenuItems;
            if (item.Position <= 1) return FavoriteMenuItems;
            return MenuItems;
        }

        public void SwapItems(InetMenuItem item1, InetMenuItem item2)
        {
            var aux = item1.Position;
            item1.Position = item2.Position;
            item2.Position = aux;

            // Without stored favourites this starts from a zero-filled array of slots, and an
            // item's slot index is its Position minus one.
            IList<long> listaFav = new long[InetMenuConstants.TOTAL_FAVORITES];
            if (PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_USER_FAVORITES))
            {
                listaFav = PreferencesServiceFacade.GetKey<IList<long>>(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_USER_FAVORITES);
            }
            // Example: a favourite at Position 2 swapped with a non-favourite at 0 ends at 0 while
            // the other item takes 2. Only slot 1 is then written, replacing the old id with the
            // new one, and a position of 0 writes nothing.
            if (item1.Position > 0)
            {
                listaFav[item1.Position - 1] = item1.Id;
            }
            if (item2.Position > 0)
            {
                listaFav[item2.Position - 1] = item2.Id;
            }
            PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_USER_FAVORITES, listaFav);

        }

    }

}
