/*
 * State of one download, observable through PropertyChanged: source URL, destination path, request
 * headers, status with details, and the expected and written byte counts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IDownloadFile : INotifyPropertyChanged
    {
        /// <summary>
        /// URL
        /// </summary>
        string Url { get; }
        /// <summary>
        /// Destino
        /// </summary>
        string DestinationPathName { get; }
        IDictionary<String, string> Headers { get; }
        DownloadFileStatus Status { get; }
        string StatusDetails { get; }

        float TotalBytesExpected { get; }
        float TotalBytesWritten { get; }
    }

}
