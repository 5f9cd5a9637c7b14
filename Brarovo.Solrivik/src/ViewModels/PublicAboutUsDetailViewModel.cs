/*
 * Loads one section of the about-us content by its position and exposes it for binding, with
 * commands that open its links and its video. The constructor wires the commands and starts the
 * load without waiting for it, so SectionItem and Title stay unset until the service answers. Both
 * commands go through OpenUrl, which ignores a null or empty address and passes the rest through
 * RouterUtils before the device opens it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// A section of the public "about us" (route /public/aboutus/knowus[/n]: section n of the
    /// about-us content, the first one by default). Its links and video open in the browser.
    /// </summary>
    public class PublicAboutUsDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once from DependencyService when the instance is created.
        /// </summary>
        readonly IPublicLandingService publicLandingService = DependencyService.Get<IPublicLandingService>();

        PublicAboutUsSectionItem sectionItem;

        public PublicAboutUsDetailViewModel(int sectionIndex) : base(null)
        {
            LinkTappedCommand = new Command<string>(OpenUrl);
            // SectionItem is read at tap time, so a tap before loading ends, or on a section
            // without a video, passes null and OpenUrl does nothing.
            VideoTappedCommand = new Command(() => OpenUrl(SectionItem?.VideoItem?.VideoUrl));
            // The load is started and not awaited; LoadAsync catches and logs its own errors, so
            // the constructor returns at once.
            LoadAsync(sectionIndex).ConfigureAwait(false);
        }

        public ICommand LinkTappedCommand { get; }

        public ICommand VideoTappedCommand { get; }

        /// <summary>
        /// Height of the header image: half the screen's width.
        /// </summary>
        public double ImageHeight => Comun.Utils.Globals.Globals.ScreenWidth / 2.0;

        public PublicAboutUsSectionItem SectionItem
        {
            get => sectionItem;
            set => SetProperty(ref sectionItem, value);
        }

        async Task LoadAsync(int sectionIndex)
        {
            IsBusy = true;
            try
            {
                var content = await publicLandingService.GetAboutUsContent();
                // ElementAtOrDefault gives null for an index outside the list, e.g. index 3 with 3
                // sections; a null content or null Sections also gives null, and the view then
                // keeps no section.
                var section = content?.Sections?.ElementAtOrDefault(sectionIndex);
                if (section != null)
                {
                    SectionItem = new PublicAboutUsSectionItem(section);
                    Title = section.SectionTitle;
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                // Runs on success, on a missing section and on an exception, so the busy state is
                // always cleared.
                IsBusy = false;
            }
        }

        static void OpenUrl(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                // The Uri is built from what GetUriFromPath returns for the path, not from the raw
                // link.
                Device.OpenUri(new Uri(Comun.Utils.RouterUtils.GetUriFromPath(url)));
            }
        }
    }
}
