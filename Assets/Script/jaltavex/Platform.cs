/*
 * Caches Unity's streaming-assets and persistent-data paths as static strings.
 */
namespace jaltavex
{
	public static class Platform
	{
		public static string STREAMING_ASSETS_PATH = UnityEngine.Application.streamingAssetsPath;
		public static string PERSISTENT_DATA_PATH = UnityEngine.Application.persistentDataPath;
	}
}
