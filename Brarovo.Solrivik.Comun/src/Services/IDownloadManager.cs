/*
 * Creates download files from a URL with optional headers, starts or aborts them one at a time or
 * all together, and exposes the queue with collection-change notifications.
 * PathNameForDownloadedFile lets the caller choose where each file is stored.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IDownloadManager
    {
        IEnumerable<IDownloadFile> Queue { get; }
         
        event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Path donde queremos almacenar los Archivos bajados
        /// </summary>
        Func<IDownloadFile, String> PathNameForDownloadedFile { get; set; }

        IDownloadFile CreateDownloadFile(string url);

        IDownloadFile CreateDownloadFile(string url, IDictionary<string, string> headers);

        /// <summary>
        /// mobileNetworkAllowed defaults to true, so leaving it out permits downloads over mobile
        /// data.
        /// </summary>
        void Start(IDownloadFile file, Boolean mobileNetworkAllowed = true);

        void Abort(IDownloadFile file);
        
        void AbortAll();
    }
}
