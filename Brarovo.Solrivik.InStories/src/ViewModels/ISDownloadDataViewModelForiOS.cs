using System;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Localization;
using System.ComponentModel;
using Xamarin.Forms;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Utils;
using System.Linq;
using System.Collections.Specialized;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// iOS download-data screen: keeps one exported file, tracks its download status and lets the
    /// user save or share it.
    /// </summary>
    public class ISDownloadDataViewModelForiOS : ISDownloadDataViewModelBase
    {
        bool isDownloading = false;
        public override bool IsDownloading
        {
            get {
                return isDownloading;
            }
            protected set {
                SetProperty (ref isDownloading, value, "IsDownloading");
            }
        }

        bool downloadIsCompleted = false;
        public override bool DownloadIsCompleted
        {
            get {
                return downloadIsCompleted;
            }
            protected set {
                SetProperty (ref downloadIsCompleted, value, "DownloadIsCompleted");
            }
        }

        DateTime creationDateFile = default;
        public override DateTime CreationDateFile
        {
            get {
                return creationDateFile;
            }
            protected set {
                SetProperty (ref creationDateFile, value, "CreationDateFile");
            }
        }

        public ISDownloadDataViewModelForiOS () : base()
        {
            DownloadDataCommand = new Command (DownloadDataCommandHandler);
            SaveDownloadedFileCommand = new Command (SaveDownloadedFileCommandHandler);
            MoreOptionsToDownloadedFileCommand = new Command (MoreOptionsToDownloadedFileCommandHandler);
        }

        public override void OnAppearing ()
        {
            base.OnAppearing ();
            // Subscribed here and removed in OnDisappearing, so notifications only update the
            // screen while it is visible.
            DownloadManager.Current.CollectionChanged += Current_CollectionChanged;

            // Obtenemos el [DownloadFile] de descarga, si existe
            var downloadFile = DownloadManager.Current.Queue.LastOrDefault ();

            // Si existe un fichero de descarga
            if (downloadFile is IDownloadFile) {
                // Tratamos el estado del fichero
                UpdateDownloadStatus (downloadFile);

                // Establecemos el [EventHandler] del fichero de descarga, si no, no seremos notificados de ningún cambio que se realice en el fichero o en alguna de sus porpiedades
                downloadFile.PropertyChanged += OnDownloadFilePropertyChanged;
            }
            else {
                // En caso de que no exista una descarga, comprobamos si existen ficheros de descarga previos
                CheckAvailableFiles ();
            }
        }

        public override void OnDisappearing ()
        {
            base.OnDisappearing ();
            DownloadManager.Current.CollectionChanged -= Current_CollectionChanged;

            // Borramos todos los eventHandlers de los ficheros de la cola de descarga
            foreach (var pendingDownloadFile in DownloadManager.Current.Queue) {
                pendingDownloadFile.PropertyChanged -= OnDownloadFilePropertyChanged;
            }
        }



        private async Task ShareDataLinkAsync ()
        {
            var urlToShare = RouterUtils.GetDownloadInStoriesDataUrl(SiteHeadersGlobals.InstoriesValue);

            await Comun.Services.PlatformService.ShareText(TextResources.is_export, urlToShare);
        }

        private async Task OpenDownloadDataOptionsAlertAsync ()
        {
            var result = await AlertUtils.DisplayActionSheet (TextResources.is_export,
                                                              TextResources.cancel,
                                                              null,
                                                              new string [] { TextResources.is_share_data, TextResources.is_download_data });

            if (result == TextResources.is_share_data) {
                await ShareDataLinkAsync ();
            } else if (result == TextResources.is_download_data) {
                // Not awaited because DownloadData is synchronous; the download runs in the
                // download manager.
                DownloadData ();
            } else {
                return;
            }
        }

        private void DownloadData ()
        {
            //Borramos los ficheros descargados previamente y realizamos la descarga
            DownloadProfileUtils.RemoveStoredProfileFiles ();

            //Abortamos todas las descargas activas y limpiamos la cola, ya que es imposible que haya descargas activas al no poder iniciar una nueva si ya hay descargas en la cola
            DownloadManager.Current.AbortAll ();

            // Creamos el path del óltimo fichero de descarga
            var downloadedPath = DownloadProfileUtils.CreateProfileFilePath ();

            // The path is computed once, before the download starts, so the file name (and the
            // date read from it later) is fixed at the moment the download is requested.
            DownloadManager.Current.PathNameForDownloadedFile = (IDownloadFile df) => downloadedPath;

            var downloadFile = CreateDownloadFile ();
            DownloadManager.Current.Start (downloadFile, true);
        }

        private async Task SaveDownloadedFile ()
        {
            //Buscamos el profile descargado guardado (el último descargado);
            var persistedProfileDownloaded = DownloadProfileUtils.GetStoredProfileFile ();

            // No stored export yet: nothing to save.
            if (persistedProfileDownloaded == null)
                return;

            await PlatformService.SaveFile (persistedProfileDownloaded);
        }

        async Task ShareDownloadedFile ()
        {
            //Buscamos el profile descargado guardado (el último descargado);
            var persistedProfileDownloaded = DownloadProfileUtils.GetStoredProfileFile ();

            // No stored export yet: nothing to share.
            if (persistedProfileDownloaded == null)
                return;

            await PlatformService.ShareFile (persistedProfileDownloaded);
        }

        private void CheckAvailableFiles ()
        {
            // Buscamos el profile descargado guardado (el último descargado);
            string persistedProfileDownloaded = DownloadProfileUtils.GetStoredProfileFile ();

            // No previous export on disk: the properties keep their defaults.
            if (persistedProfileDownloaded == null)
                return;

            // Establecemos las propiedades
            DownloadIsCompleted = true;
            IsDownloading = false;
            // The date comes from the file name produced by CreateProfileFilePath, not from
            // file-system metadata.
            CreationDateFile = DownloadProfileUtils.ExtractDateFromProfileFile (persistedProfileDownloaded);
        }


        void UpdateDownloadStatus (IDownloadFile downloadFile)
        {
            IsDownloading = downloadFile.IsDownloading ();
            DownloadIsCompleted = downloadFile.IsCompleted ();

            // Si la descarga se ha completado, establecemos la fecha de descarga del fichero
            if (DownloadIsCompleted) {
                // Read only once complete, since DestinationPathName names the final file.
                CreationDateFile = DownloadProfileUtils.ExtractDateFromProfileFile (downloadFile.DestinationPathName);
            }
        }


        void Current_CollectionChanged (object sender, NotifyCollectionChangedEventArgs e)
        {
            // Si se ha modificado la colección de ficheros de descarga, añadimos o borramos los event listener a los nuevos ficheros
            // Se añaden event listeners a los nuevos elementos añadidos, esto se da cuando se realiza un descarga pero no existe ni otra previa, ni otra carga de fichero previa
            // Si se borra la descarga, se quitan los callbacks en el método [OnDisappearing] ya que no es necesario redibujar la pantalla
            if (e.NewItems is System.Collections.IEnumerable) {
                // Items added while the screen is open also need the status handler, otherwise a
                // fresh download would never refresh the view.
                foreach (var downloadFile in e.NewItems.Cast<IDownloadFile> ()) {
                    downloadFile.PropertyChanged += OnDownloadFilePropertyChanged;
                }
            }

            // Se borran los event listeners a los nuevos elementos borrados de la colección, no es necesario realizar más acciones sobre la vista
            if (e.OldItems is System.Collections.IEnumerable) {
                foreach (var downloadFile in e.OldItems.Cast<IDownloadFile> ()) {
                    downloadFile.PropertyChanged -= OnDownloadFilePropertyChanged;
                }
            }
        }


        /// <summary>
        /// Only "Status" changes matter; other property notifications, such as progress, are
        /// ignored.
        /// </summary>
        void OnDownloadFilePropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            // Obtenemos el [DownloadFile] que ha notificado el cambio de propiedades
            var downloadFile = (IDownloadFile)sender;

            // Actualizaciones del estado de la descarga en la vista
            if (e.PropertyName == "Status") {
                UpdateDownloadStatus (downloadFile);
            }
        }

        void DownloadDataCommandHandler ()
        {
            // Fire-and-forget; exceptions are not observed.
            OpenDownloadDataOptionsAlertAsync ().ConfigureAwait (false);
        }

        void MoreOptionsToDownloadedFileCommandHandler ()
        {
            ShareDownloadedFile ().ConfigureAwait (false);
        }
        void SaveDownloadedFileCommandHandler ()
        {
            SaveDownloadedFile ().ConfigureAwait (false);
        }
    }
}
