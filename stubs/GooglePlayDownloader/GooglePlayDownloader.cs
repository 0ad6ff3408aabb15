// Stand-in for the Google Play OBB downloader plugin: not running on Android, so there is no expansion file to fetch.
public static class GooglePlayDownloaderData
{
	public static string BASE64_PUBLIC_KEY;
}

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid() { return false; }
	public static string GetExpansionFilePath() { return null; }
	public static string GetMainOBBPath(string expansionFilePath) { return null; }
	public static void FetchOBB() { }
}
