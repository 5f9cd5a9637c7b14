namespace GarroRia.Plugin.PushNotification.Data
{
    /// <summary>
    /// Device OS; the member names are sent as they are spelled.
    /// </summary>
    public enum OsType
    {
        iOS,
        android
    }
}
