using System;
using UsoApp = Brarovo.Solrivik.InStories.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Mobile.XamarinFramework.Controller.UI;
using Brarovo.Solrivik.InStories.Service.Controllers;
using Brarovo.Solrivik.InStories.Service.Data.EntitiesServices;
using Brarovo.Solrivik.InStories.Widgets;
using Brarovo.Solrivik.InStories.Service.Config.Scene.Components.Grids;
using Brarovo.Solrivik.InStories.Service.Config.Scene.Components.Paginator;
using Brarovo.Solrivik.InStories.Service.Config.Scene.Components.Buttons;
using Brarovo.Solrivik.InStories.Service.Config.Scene.Properties.Corners;
using Brarovo.Solrivik.InStories.Service.Descarga;
using Brarovo.Solrivik.InStories.Service.Jobs;
using Brarovo.Solrivik.InStories.Service.Data.Entities;
using Brarovo.Solrivik.InStories.Service.Servicios.Messages;
using Brarovo.Solrivik.InStories.Service.Servicios.Coleccions;
using Brarovo.Solrivik.InStories.Service.Config.Scene.Components.Composites;
using Brarovo.Solrivik.InStories.Service.Utils;
using Brarovo.Solrivik.InStories.Service.Config.InterfazColores.Content.Components;
using Brarovo.Solrivik.InStories.Service.Config.Scene.Config;
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.InStories.Service.Config.Scene.Tiles;
using Brarovo.Solrivik.InStories.Service.Config.Scene.Components.Arrows;
using Brarovo.Solrivik.InStories.Service.Utils.transformaciones;
using Brarovo.Solrivik.InStories.Service.Servicios.Descargas;
using Brarovo.Solrivik.Mobile.XamarinFramework.Controller.UI.Text;
using Brarovo.Solrivik.InStories.Content.IUIControllers.Uris;
using Brarovo.Solrivik.InStories.Service.Controllers.Novedades;
using Brarovo.Solrivik.Mobile.Services.Servicios.Sessions;
using Brarovo.Solrivik.InStories.Service.Controllers.eventos;
using Brarovo.Solrivik.InStories.Service.Config.Scene.Components.Texts;
using Brarovo.Solrivik.InStories.Service.Data.Publications;
using Brarovo.Solrivik.InStories.Service.Utils.video;
using Brarovo.Solrivik.InStories.Service.Widgets.videostories;
using Brarovo.Solrivik.InStories.Service.Servicios.Share;
using FFImageLoading.Forms;
using PanCardView;
using PanCardView.Processors;
using Brarovo.Solrivik.InStories.Utils;
using Brarovo.Solrivik.InStories.Service.Config;
using Brarovo.Solrivik.InStories.Service.Config.Scene;
using Brarovo.Solrivik.InStories.Service.Config.Scene.Components.Decorators;
using Brarovo.Solrivik.InStories.Content.IUIControllers;
using Brarovo.Solrivik.InStories.Utils.video;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISSearchPage : Brarovo.Solrivik.InStories.Pages.ISSearchPageXaml, IDisposable
    {
    }
}
