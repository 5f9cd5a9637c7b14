namespace Brarovo.Solrivik.InStories.Constants
{
    /// <summary>
    /// Names under which InStories screens are recorded by analytics.
    /// </summary>
    public static class ISScreenNames
    {
        public const string OWN_NOTIFICATIONS_SCREEN = "notifications";
    }
}
