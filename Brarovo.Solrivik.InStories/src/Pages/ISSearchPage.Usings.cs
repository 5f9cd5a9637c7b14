using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.InStories.Service.Utils;
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using PanCardView;
using PanCardView.Processors;
using Brarovo.Solrivik.InStories.Utils;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISSearchPage : Brarovo.Solrivik.InStories.Pages.ISSearchPageXaml, IDisposable
    {
    }
}
