namespace Brarovo.Solrivik.Comun.Effects
{
    /// <summary>
    /// Values run 0 to 7 and are not flags, so options cannot be OR-ed together.
    /// </summary>
    public enum SafeAreaOptions
    {
        LEFT,
        TOP,
        RIGHT,
        BOTTOM,
        ALL,
        NONE,
        VERTICAL,
        HORIZONTAL
    }
}
