namespace GarroRia.Plugin.PushNotification
{
    /// <summary>
    /// Chooses the push server in Utils.GetBaseAddress. Production is the name the app's services
    /// use; it is the PRO server.
    /// </summary>
    public enum EnvironmentOfWork
    {
        DES,
        PRE,
        PRO,
        PREX,
        PROX,
        Production = PRO
    }
}
