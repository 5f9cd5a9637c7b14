/// <summary>
/// ToastNotificationType
/// </summary>
public enum ToastNotificationType
{
    /// <summary>
    /// Info is value 0, so a default or unset toast type is Info.
    /// </summary>
    Info,
    Success,
    Warning,
    Error,
    Custom
}
