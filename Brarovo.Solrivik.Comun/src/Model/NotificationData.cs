namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// The data a notification brings when it opens a page: its type.
    /// </summary>
    public class NotificationData
    {
        public string Type { get; set; }
    }
}
