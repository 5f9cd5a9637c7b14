namespace Brarovo.Solrivik.Comun.Utils
{
  /// <summary>
  /// Puede tomar tres valores dragging, settling o idle.
  /// </summary>
  public enum CarouselState
  {
    /// <summary>
    /// State of the carousel scroll. Values follow its gesture phases.
    /// </summary>
    Idle,
    Dragging,
    Settling
  }
}
