/// <summary>
/// Constants for the app's bundle identifier and its code version string.
/// </summary>
public static class PlatformConfig {
	public const string bundleID = "com.example.trucksimulator";
	public const string bundleCodeVersion = "1.0";
}
