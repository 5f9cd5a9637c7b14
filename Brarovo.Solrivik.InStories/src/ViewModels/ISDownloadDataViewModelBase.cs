using System;
using System.Collections.Generic;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Utils;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// Export of the user's InStories data: the file is prepared by the server and downloaded by
    /// the device's download manager.
    /// </summary>
    public abstract class ISDownloadDataViewModelBase : ISBaseViewModel
    {
        private bool isDownloading;
        private bool downloadIsCompleted;
        private DateTime creationDateFile;

        public virtual bool IsDownloading
        {
            get => isDownloading;
            protected set => SetProperty(ref isDownloading, value);
        }

        public virtual bool DownloadIsCompleted
        {
            get => downloadIsCompleted;
            protected set => SetProperty(ref downloadIsCompleted, value);
        }

        public virtual DateTime CreationDateFile
        {
            get => creationDateFile;
            protected set => SetProperty(ref creationDateFile, value);
        }

        public ICommand DownloadDataCommand { get; protected set; }

        public ICommand SaveDownloadedFileCommand { get; protected set; }

        public ICommand MoreOptionsToDownloadedFileCommand { get; protected set; }

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        /// <summary>
        /// The export address of the InStories site, with the site header the server expects and
        /// the user's credentials as InetHttpHandler sends them (the download manager adds none).
        /// </summary>
        protected IDownloadFile CreateDownloadFile()
        {
            var url = RouterUtils.GetDownloadInStoriesDataUrl(SiteHeadersGlobals.InstoriesValue);
            var authorization = Comun.Utils.Globals.Globals.IsOpenIdAuth && RouterUtils.IsGraphQLUrl(url)
                ? CredentialsService.AuthenticationBearerHeaderValue
                : CredentialsService.AuthenticationBasicHeaderValue;
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.InstoriesValue },
                { System.Net.HttpRequestHeader.Authorization.ToString(), authorization?.ToString() }
            };

            return DownloadManager.Current.CreateDownloadFile(url, headers);
        }
    }
}
