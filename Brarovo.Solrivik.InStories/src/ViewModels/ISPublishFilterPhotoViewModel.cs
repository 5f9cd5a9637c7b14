using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// Applies a filter to one photo. The photo comes from the camera or the gallery, or from an
    /// image shared with the app (its path given as parameter). The filtered bytes are given back
    /// by the filter view (FilterSource).
    /// </summary>
    public class ISPublishFilterPhotoViewModel : ISBaseViewModel, IDisposable
    {
        private readonly byte[] photo;

        #region Properties
        private ImageSource imageSourcePublish;
        private IList<Filter> filters;
        private FilterType filterTypeSelected = FilterType.NoFilter;
        private int filterSelected;
        private byte[] filterSource;

        public ImageSource ImageSourcePublish
        {
            get => imageSourcePublish;
            set => SetProperty(ref imageSourcePublish, value);
        }

        public IList<Filter> Filters
        {
            get => filters;
            set => SetProperty(ref filters, value);
        }

        public FilterType FilterTypeSelected
        {
            get => filterTypeSelected;
            set => SetProperty(ref filterTypeSelected, value);
        }

        /// <summary>
        /// Index of the selected filter in Filters.
        /// </summary>
        public int FilterSelected
        {
            get => filterSelected;
            set => SetProperty(ref filterSelected, value);
        }

        /// <summary>
        /// The filtered photo, given back by the filter view.
        /// </summary>
        public byte[] FilterSource
        {
            get => filterSource;
            set => SetProperty(ref filterSource, value);
        }

        /// <summary>
        /// Given by the filter view: applies a FilterType to the shown photo.
        /// </summary>
        public ICommand SelectFilterCommand { get; set; }

        /// <summary>
        /// Opened over another page to change the filter of a photo being published.
        /// </summary>
        public bool IsModal { get; set; }
        #endregion

        #region Commands
        public ICommand OnFilterSelectedCommand { get; }
        public ICommand NextCommand { get; }
        public ICommand ApplyFilterCommand { get; }
        public ICommand CloseModalCommand { get; }

        /// <summary>
        /// Raised when a modal filter page applies its filter, with the filtered bytes.
        /// </summary>
        public event EventHandler<byte[]> FilterApplied;
        #endregion

        private ISPublishFilterPhotoViewModel()
        {
            OnFilterSelectedCommand = new Command<Filter>(OnFilterSelected);
            NextCommand = new Command(() => NavigateToCommentPhotoPageAsync().ConfigureAwait(false));
            ApplyFilterCommand = new Command(() => ApplyFilterAsync().ConfigureAwait(false));
            CloseModalCommand = new Command(() => Navigation.PopModalAsync().ConfigureAwait(false));
        }

        public ISPublishFilterPhotoViewModel(byte[] photo) : this()
        {
            this.photo = photo;
        }

        /// <summary>
        /// param is the path of an image shared with the app.
        /// </summary>
        public ISPublishFilterPhotoViewModel(string param) : this()
        {
            this.photo = DependencyService.Get<ISharedImageService>().GetImage(Uri.UnescapeDataString(param ?? string.Empty));
        }

        public void Init()
        {
            ImageSourcePublish = photo != null ? ImageSource.FromStream(() => new MemoryStream(photo)) : null;
            Filters = new List<Filter>
            {
                CreateFilter(FilterType.NoFilter, TextResources.is_publish_options_filter_original),
                CreateFilter(FilterType.Vintage, TextResources.is_publish_options_filter_vintage),
                CreateFilter(FilterType.Sunset, TextResources.is_publish_options_filter_sunset),
                CreateFilter(FilterType.Fadded, TextResources.is_publish_options_filter_faded),
                CreateFilter(FilterType.BlackAndWhite, TextResources.is_publish_options_filter_bw)
            };
            OnFilterSelected(Filters.FirstOrDefault(f => f.Type == FilterTypeSelected) ?? Filters[0]);
        }

        public void Dispose()
        {
            if (Filters != null)
            {
                foreach (Filter filter in Filters)
                {
                    filter.IsSelected = false;
                }
            }
        }

        private Filter CreateFilter(FilterType type, string name)
        {
            return new Filter { Type = type, Name = name, Source = ImageSourcePublish };
        }

        private void OnFilterSelected(Filter filter)
        {
            if (filter == null || Filters == null)
                return;

            foreach (Filter f in Filters)
            {
                f.IsSelected = f == filter;
            }

            FilterSelected = Filters.IndexOf(filter);
            FilterTypeSelected = filter.Type;
            SelectFilterCommand?.Execute(filter.Type);
        }

        /// <summary>
        /// The filtered photo, or the original one while no filter was applied.
        /// </summary>
        private byte[] GetPhotoToPublish()
        {
            return FilterTypeSelected != FilterType.NoFilter && FilterSource != null ? FilterSource : photo;
        }

        private async Task NavigateToCommentPhotoPageAsync()
        {
            try
            {
                byte[] photoToPublish = GetPhotoToPublish();
                if (photoToPublish == null)
                    return;

                await PushAsync(new ISPublishCommentPhotoPage { BindingContext = new ISPublishCommentPhotoViewModel(photoToPublish) });
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task ApplyFilterAsync()
        {
            FilterApplied?.Invoke(this, GetPhotoToPublish());
            await Navigation.PopModalAsync();
        }
    }
}
