/*
 * Lets each photo of a multi-photo publication carry its own filter before the caption step. The
 * carousel position chooses the photo. filterTypes remembers the filter type per position, and
 * ShowFilterOf marks that type in the shared Filters list, which stays null until Init runs.
 * Choosing a filter, or tapping the photo, opens the single-photo filter view model modally. Its
 * FilterApplied event replaces that photo's bytes in photos and rebuilds the images. Next hands
 * the same photos list, with its replacements, to the caption page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.InStories.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// Several photos of a gallery publication: each keeps its own filter. Tapping a photo opens
    /// it in the single-photo filter page, which gives back its filtered bytes.
    /// </summary>
    public class ISPublishFilterPhotosViewModel : ISBaseViewModel
    {
        /// <summary>
        /// Filtered bytes replace entries in place, so indexes stay aligned with
        /// ImagesSourcePublish and with the keys of filterTypes.
        /// </summary>
        private readonly List<byte[]> photos;
        /// <summary>
        /// Keyed by photo position. A missing key means NoFilter.
        /// </summary>
        private readonly Dictionary<int, FilterType> filterTypes = new Dictionary<int, FilterType>();

        #region Properties
        private IList<ImageSource> imagesSourcePublish;
        private IList<Filter> filters;
        private int currentPosition;
        private int filterSelected;

        public IList<ImageSource> ImagesSourcePublish
        {
            get => imagesSourcePublish;
            set => SetProperty(ref imagesSourcePublish, value);
        }

        public IList<Filter> Filters
        {
            get => filters;
            set => SetProperty(ref filters, value);
        }

        /// <summary>
        /// The photo shown by the carousel; selecting a filter applies to it.
        /// </summary>
        public int CurrentPosition
        {
            get => currentPosition;
            set
            {
                // SetProperty reports a change only for a new value, so setting the same position
                // again does not re-mark the filters.
                if (SetProperty(ref currentPosition, value))
                {
                    ShowFilterOf(value);
                }
            }
        }

        public int FilterSelected
        {
            get => filterSelected;
            set => SetProperty(ref filterSelected, value);
        }
        #endregion

        public ICommand OnFilterSelectedCommand { get; }
        public ICommand NextCommand { get; }

        public ISPublishFilterPhotosViewModel(List<byte[]> photos)
        {
            // A null list becomes empty, so Count, Select and the range check in
            // OpenFilterPageAsync still work.
            this.photos = photos ?? new List<byte[]>();
            OnFilterSelectedCommand = new Command<Filter>(OnFilterSelected);
            NextCommand = new Command(() => NavigateToCommentPhotoPageAsync().ConfigureAwait(false));
        }

        public void Init()
        {
            // Must run before Filters is built, because every filter preview takes the first image
            // of this list.
            RefreshImages();
            Filters = new List<Filter>
            {
                new Filter { Type = FilterType.NoFilter, Name = TextResources.is_publish_options_filter_original, Source = ImagesSourcePublish.FirstOrDefault() },
                new Filter { Type = FilterType.Vintage, Name = TextResources.is_publish_options_filter_vintage, Source = ImagesSourcePublish.FirstOrDefault() },
                new Filter { Type = FilterType.Sunset, Name = TextResources.is_publish_options_filter_sunset, Source = ImagesSourcePublish.FirstOrDefault() },
                new Filter { Type = FilterType.Fadded, Name = TextResources.is_publish_options_filter_faded, Source = ImagesSourcePublish.FirstOrDefault() },
                new Filter { Type = FilterType.BlackAndWhite, Name = TextResources.is_publish_options_filter_bw, Source = ImagesSourcePublish.FirstOrDefault() }
            };
            // With no stored entry for the position, this marks NoFilter, which is index 0.
            ShowFilterOf(CurrentPosition);
        }

        /// <summary>
        /// Opens the shown photo in the filter page; the filtered photo replaces it.
        /// </summary>
        public void OnSelectImageHandler()
        {
            OpenFilterPageAsync(CurrentPosition).ConfigureAwait(false);
        }

        private void OnFilterSelected(Filter filter)
        {
            if (filter == null)
                return;

            // The type is stored before the modal opens. For example, choosing Sunset at position
            // 2 sets filterTypes[2] to Sunset, and the modal starts with Sunset. The type stays
            // stored whether or not the modal applies it; only FilterApplied replaces the bytes.
            filterTypes[CurrentPosition] = filter.Type;
            ShowFilterOf(CurrentPosition);
            OpenFilterPageAsync(CurrentPosition).ConfigureAwait(false);
        }

        private void ShowFilterOf(int position)
        {
            if (Filters == null)
                return;

            // Falls back to NoFilter for positions that never had a filter.
            FilterType type = filterTypes.TryGetValue(position, out FilterType t) ? t : FilterType.NoFilter;
            foreach (Filter filter in Filters)
            {
                filter.IsSelected = filter.Type == type;
            }
            // Every stored type comes from one of these five filters, so one filter is marked and
            // First finds it.
            FilterSelected = Filters.IndexOf(Filters.First(f => f.IsSelected));
        }

        private async Task OpenFilterPageAsync(int position)
        {
            try
            {
                // Out-of-range positions, including any position when the list is empty, open
                // nothing.
                if (position < 0 || position >= photos.Count)
                    return;

                // The modal receives the current bytes of this photo, which may already be
                // filtered, and its stored type.
                var viewModel = new ISPublishFilterPhotoViewModel(photos[position])
                {
                    IsModal = true,
                    FilterTypeSelected = filterTypes.TryGetValue(position, out FilterType t) ? t : FilterType.NoFilter
                };
                // The handler captures position, so the result goes to the photo that was opened
                // even if the carousel moves meanwhile.
                viewModel.FilterApplied += (sender, filtered) =>
                {
                    if (filtered != null)
                    {
                        photos[position] = filtered;
                        // Takes the modal's final type, which may differ from the one stored when
                        // the modal opened.
                        filterTypes[position] = viewModel.FilterTypeSelected;
                        // Builds a new list, so the property changes and the replaced photo is
                        // shown.
                        RefreshImages();
                        ShowFilterOf(position);
                    }
                };

                // The view model's IsModal flag marks this page as opened over another page.
                await Navigation.PushModalAsync(new NavigationPage(new ISPublishFilterPhotoPage { BindingContext = viewModel }));
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private void RefreshImages()
        {
            ImagesSourcePublish = photos.Select(p => ImageSource.FromStream(() => new MemoryStream(p))).ToList();
        }

        private async Task NavigateToCommentPhotoPageAsync()
        {
            try
            {
                // Passes the list itself. With more than one photo the caption page takes the
                // gallery upload; with exactly one it takes the single-photo upload.
                await PushAsync(new ISPublishCommentPhotoPage { BindingContext = new ISPublishCommentPhotoViewModel(photos) });
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
    }
}
