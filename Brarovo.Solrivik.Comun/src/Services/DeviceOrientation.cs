namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Coarse orientation used for locking; reverse orientations fold into Landscape or Portrait.
    /// </summary>
    public enum DeviceOrientation
    {
        Undefined,  //!< Orientation not defined
        Landscape,  //!< Landscape orientation (ignores the reverse landscape)
        Portrait    //!< Portrait orientation (ignores the reverse portrait)
    }
}
