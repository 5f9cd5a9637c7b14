namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public API to access Albevio operations.
    /// </summary>
    public interface IAlbeVioService
    {
        #region Methods

        /// <summary>
        /// Open the service.
        /// </summary>
        void Open(string route = null);

        /// <summary>
        /// Close the service.
        /// </summary>
        void Close();

        /// <summary>
        /// Clean data.
        /// </summary>
        void CleanStoredData();

        /// <summary>
        /// Reorganize data.
        /// </summary>
        void ReorganizeStoredData();

        #endregion
    }
}
