/*
 * Shows a PDF by file URI, optionally as a modal page, and cleans up afterwards.
 */
namespace Brarovo.Solrivik.Comun.Services
{
    public interface IPdfViewerService
    {
        void View(string fileUri, bool isModal = false);

        void Cleanup();
    }
}
