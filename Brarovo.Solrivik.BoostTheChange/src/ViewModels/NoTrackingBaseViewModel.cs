namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// Base of the view models of steps that record no page view of their own (the camera of a
    /// photo step).
    /// </summary>
    public class NoTrackingBaseViewModel : BCBaseViewModel
    {
    }
}
