namespace Brarovo.Solrivik.Services
{
    /// <summary>
    /// Device side of the pass store: where the passes' database and the pkpass files are kept.
    /// </summary>
    public interface IPassbookHelpers
    {
        string GetDbFilePath(string filename);

        string GetPkpassFolderPath();
    }
}
