/*
 * One installed content piece in VersionInfo's table: whether it is a data table or an asset
 * bundle, its name, where it is fetched from and its version.
 */
namespace Lorneren
{
	public class PatchInfo
	{
		public AssetManager.AssetType patchType;
		public string name;
		public string url;
		public string version;
	}
}
