/// <summary>
/// Identifies the operating system a build runs on.
/// </summary>
public enum PlatformOS {
    Android
}
