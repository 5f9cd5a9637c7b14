/*
 * Records a download's current and total counts and derives a whole-number percentage from them; a
 * finished snapshot comes only from the factory, which also sets IsFinished.
 */
namespace Brarovo.Solrivik.Comun.Model
{
    public class DownloadProgress
    {
        public DownloadProgress(long current, long total)
        {
            this.Current = current;
            this.Total = total;
        }

        public long Total { get; private set; }

        public long Current { get; private set; }

        /// <summary>
        /// Clamps to 100 when Current exceeds Total; otherwise truncates toward zero, e.g. 250 of
        /// 1000 gives 25 and 999 of 1000 gives 99.
        /// </summary>
        public int PercentComplete => this.Current > this.Total ? 100 : (int)((Current * 100.0) / this.Total);

        public bool IsFinished { get; private set; }

        public static DownloadProgress CreateFinishedDownloadProgress()
        {
            return new DownloadProgress(100, 100) { IsFinished = true };
        }
    }
}
