using System.Xml.Serialization;

namespace AssetLoading
{
	/* holder class for when initializing a file, we keep track of the memory
	 * and what files were requested
	 */
	public class AssetRequestRecord 
    {
		/// <summary>
		/// Paths end with a slash, because path and assetURI are joined without a separator.
		/// </summary>
		public string path; //root folder&subfolder, e.g. AssetIcons/Resources/Tabs/
		public string assetURI; //Filename of an asset, e.g. tab_normal.png.ass
		/// <summary>
		/// Memory used at the time the asset was initialized.
		/// </summary>
		public int memory; //how mush memory was used when we initialized the asset
    }
}
