namespace Template.Client
{
  /// <summary>
  /// Lesson state as the server names it.
  /// </summary>
  public enum ItemState { locked, available, complete, comingSoon }
}
