/// <summary>
/// Survives scene reloads: true once the level has been entered, so its completion snapshot is
/// taken only on the first entry.
/// </summary>
public static class SceneEntityTracking
{
    public static bool _hasEntered;
}
