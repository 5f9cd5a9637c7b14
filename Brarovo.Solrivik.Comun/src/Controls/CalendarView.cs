/*
 * Declares which calendar settings changed, as flags, and a date granularity choice.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    [System.Flags]
    public enum CalandarChanges
    {
        MaxMin = 1,
        StartDate = 2,
        StartDay = 4,
        /// <summary>
        /// All is 1 + 2 + 4, so it sets every change flag.
        /// </summary>
        All = 7,
    }

    public enum DateTypeEnum
    {
        Normal,
        Month,
        Year,
    }
}
