namespace Brarovo.Solrivik.Comun.Effects
{
    /// <summary>
    /// Values run 0 to 9 and are not flags, so options cannot be OR-ed together.
    /// </summary>
    public enum SafeAreaOptions
    {
        Left,
        Top,
        Right,
        Bottom,
        All,
        None,
        Vertical,
        Horizontal,
        StatusBar,
        SafeArea
    }
}
