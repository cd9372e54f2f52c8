/// <summary>
/// Lists storefront platforms, with None as the first and default value.
/// </summary>
public enum PlatformStore {
    None,
    Apple,
    Google,
    Amazon,
    Clevertouch
}
