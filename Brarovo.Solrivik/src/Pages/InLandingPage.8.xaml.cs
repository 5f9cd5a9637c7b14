/*
 * Builds two row templates for a list of media items, each a 180-unit-high grid showing an image
 * bound from the row's item. Video rows layer a thumbnail, a dimming overlay and a centered play
 * icon, and tapping the row runs the page's video command with the tapped item. Image rows show
 * only the image and have no tap handling.
 */
using System.Reactive;

using Xamarin.Forms;
using FFImageLoading.Forms;

using Brarovo.InPostales.Controllers;
using Brarovo.InStories.Service.Domain;
using Brarovo.InStories.Service.Controllers;
using Brarovo.WeShare.Controller;
using Brarovo.WeShare.Service.Domain;
using Brarovo.Akavache;
using Brarovo.Controllers;
using Brarovo.EmployeeCard.Controllers;
using Brarovo.Solrivik.Controllers;
using Brarovo.Solrivik.Models;
using Brarovo.Solrivik.Service.Controllers;
using Brarovo.Solrivik.Service.Models;
using Brarovo.Solrivik.Services;
using Brarovo.LanguageManager;
using Brarovo.Services;
using Brarovo.SMT.Api.BulkWebService;
using Brarovo.SMT.Api.CodigosBarrasWebService;
using Brarovo.SMT.Api.EtiquetaWebService;
using Brarovo.SMT.Api.IAWebService;
using Brarovo.SMT.Api.InPostales.Mocks;
using Rg.Plugins.Popup.Extensions;

namespace Brarovo.Solrivik.Pages
{
	[Xamarin.Forms.Xaml.XamlFilePathAttribute("Pages/InLanding/InLandingPage.xaml")]
	public partial class InLandingPage : global::Brarovo.Solrivik.Pages.InLandingPageXaml
	{
		private DataTemplate CreateVideoItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					HeightRequest = 180d
				};

				var videoTap = new TapGestureRecognizer();
				// The binding source is the page itself, so the command is read from the page's
				// binding context rather than from the item each row is bound to.
				videoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.VideoCommand", source: this));
				// The path "." passes the row's own item as the command parameter.
				videoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				grid.GestureRecognizers.Add(videoTap);

				// A RetryCount of zero means a failed thumbnail load is not tried again.
				var thumbnail = new CachedImage
				{
					Aspect = Aspect.AspectFill,
					RetryCount = 0
				};
				thumbnail.SetBinding(CachedImage.SourceProperty, new Binding("VideoThumbnail"));
				grid.Children.Add(thumbnail);

				// InputTransparent on this overlay and on the play icon lets taps fall through to
				// the grid's recognizer.
				grid.Children.Add(new BoxView
				{
					Opacity = 0.4,
					BackgroundColor = Color.Black,
					InputTransparent = true
				});

				grid.Children.Add(new CachedImage
				{
					Aspect = Aspect.AspectFit,
					RetryCount = 0,
					Source = ImageSource.FromFile("ic_play.png"),
					WidthRequest = 40d,
					HeightRequest = 40d,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					InputTransparent = true
				});

				return grid;
			});
		}

		private DataTemplate CreateImageItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					HeightRequest = 180d
				};

				var image = new CachedImage
				{
					Aspect = Aspect.AspectFill,
					RetryCount = 0
				};
				image.SetBinding(CachedImage.SourceProperty, new Binding("Image"));
				grid.Children.Add(image);

				return grid;
			});
		}
	}
}
