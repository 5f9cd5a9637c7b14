/*
 * Image filter choices, where zero marks a filter not yet initialized.
 */
namespace Brarovo.Solrivik.Comun.Enums
{
    public enum FilterType
    {
        NoInitialize = 0,
        NoFilter = 1,
        BlackAndWhite = 2,
        Sunset = 3,
        Fadded = 4,
        Vintage = 5
    }
}
