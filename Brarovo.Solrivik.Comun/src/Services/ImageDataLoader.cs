/*
 * Holds two ways of getting image bytes: a synchronous primary loader and an optional asynchronous
 * secondary loader.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    public class ImageDataLoader
    {
        public Func<DataLoader> PrimaryDataLoader { get; }
        public Func<Task<Func<byte[]>>> SecondaryDataLoader { get; }

        public ImageDataLoader(Func<DataLoader> primaryDataLoader,
            Func<Task<Func<byte[]>>> secondaryDataLoader)
        {
            PrimaryDataLoader = primaryDataLoader;
            SecondaryDataLoader = secondaryDataLoader;
        }

        /// <summary>
        /// Wraps a single byte loader as a primary loader that is marked as full data; the
        /// secondary loader stays null.
        /// </summary>
        public ImageDataLoader(Func<byte[]> dataLoader)
        {
            PrimaryDataLoader = () => new DataLoader(dataLoader, true);
        }
    }
}
