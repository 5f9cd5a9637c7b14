/*
 * Loads one custom template for an article id and exposes it with its HTML source composed. The
 * load is tracked through IsRefreshing for a pull-to-refresh view. The filter is built once in the
 * constructor from the article id. Each InitializeAsync or refresh reuses that filter and replaces
 * CustomTemplateItem with a new item.
 */
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class CustomTemplateViewModel : BaseViewModel
    {
        private readonly ICustomTemplateService customTemplateService = DependencyService.Get<ICustomTemplateService>();
        private readonly CustomTemplateFilter customTemplateFilter;

        private CustomTemplateItem customTemplateItem;
        private bool isRefreshing;

        public ICommand RefreshCommand { get; private set; }

        public CustomTemplateItem CustomTemplateItem
        {
            get => customTemplateItem;
            set => SetProperty(ref customTemplateItem, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public CustomTemplateViewModel() : base()
        {
            RefreshCommand = new Command(RefreshCommandHandler);
        }

        public CustomTemplateViewModel(string articleId) : this()
        {
            // The filter is the only per-article state and is readonly, so an instance loads the
            // same article on every refresh.
            customTemplateFilter = CustomTemplateFilter.CreateDefaultCustomTemplateFilter(articleId);
        }

        public async Task InitializeAsync()
        {
            try
            {
                IsRefreshing = true;

                // The same filter and a true flag are passed on every call, including refreshes.
                CustomTemplate contentCustomTemplate = await customTemplateService.GetCustomTemplateAsync(customTemplateFilter, true);

                CustomTemplateItem = new CustomTemplateItem(contentCustomTemplate);
                // The item is assigned before ComposeHtmlSource runs on it, so the property change
                // is raised before the HTML is composed.
                CustomTemplateItem?.ComposeHtmlSource();
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                // Because this runs in finally, the indicator is cleared 200 ms after the load
                // ends, whether the load succeeded or failed.
                await Task.Delay(200);
                IsRefreshing = false;
            }
        }

        private void RefreshCommandHandler()
        {
            // Starts the reload and returns without waiting for it; InitializeAsync logs its own
            // exceptions.
            InitializeAsync().ConfigureAwait(false);
        }
    }
}
