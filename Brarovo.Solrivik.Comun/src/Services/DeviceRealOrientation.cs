namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Physical orientation of the device, telling the two landscape sides and upside-down apart.
    /// </summary>
    public enum DeviceRealOrientation
    {
        Undefined,          //!< Device orientation not defined
        LandscapeRight,     //!< Device looking to the left. i.e: the button volume at the top
        LandscapeLeft,      //!< Device looking to the right. i.e: the button volume at the bottom
        Portrait,           //!< Device looking forward
        UpSideDown          //!< Device upside down (very unusual case)
    }
}
