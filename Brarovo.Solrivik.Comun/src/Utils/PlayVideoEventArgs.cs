/*
 * Request data for playing a video; IgnoreOnMeasureEntered defaults to false.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public class PlayVideoEventArgs
    {
        public int GroupId { get; set; }
        public string IdOrUrl { get; set; }
        public bool IgnoreOnMeasureEntered { get; set; } = false;
    }
}
