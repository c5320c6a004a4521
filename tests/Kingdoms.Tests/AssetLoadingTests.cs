/*
 * Unit tests of the asset-loading helpers that need no game loop. They cover parsing a UV atlas
 * XML into areas, filling a language code into a localized image name, the half-size names of
 * sprite sheets, and which sheets the low-memory settings let load. Tests that change static
 * settings reset them in a finally block, so later tests start from the usual values.
 */
using AssetLoading;
using Kingdoms.Unity.Helper;
using UnityEngine;
using Xunit;

namespace Kingdoms.Tests
{
	public class AssetLoadingTests
	{
		[Fact]
		public void UVAtlasGivesOneAreaPerListEntryWithItsTagAndCorners()
		{
			TextAsset atlas = new TextAsset(
				"<UVSaveData>" +
				"<UVAreaList><tagString>x:7</tagString><xOfset>10</xOfset><yOfset>20</yOfset><width>32</width><height>16</height>" +
				"<TU1>0.25</TU1><TV1>0.5</TV1><TU2>0.5</TU2><TV2>0.75</TV2><xCorner>3</xCorner><yCorner>4</yCorner></UVAreaList>" +
				"<UVAreaList><xOfset>42</xOfset><width>8</width><height>8</height></UVAreaList>" +
				"</UVSaveData>");

			UVArea[] areas = UVArea.getUVsFromFile("icons.uv", atlas);

			Assert.Equal(2, areas.Length);
			Assert.Equal(7, areas[0].TagID);
			Assert.Equal(10, areas[0].xOffset);
			Assert.Equal(16, areas[0].height);
			Assert.Equal(3, areas[0].xCorner);
			// The second area has no tagString element, and its TagID comes out as -1.
			Assert.Equal(-1, areas[1].TagID);
			Assert.Equal(42, areas[1].xOffset);
			Rect r = areas[0];
			// In the implicit Rect conversion, x is TU1 (0.25) and both spans are 0.25 (TU2 − TU1
			// = 0.5 − 0.25, TV2 − TV1 = 0.75 − 0.5).
			Assert.Equal(new Rect(0.25f, 0.25f, 0.25f, 0.25f), r);
		}

		[Fact]
		public void LocalizedImageTakesTheLanguageOnFirstReadAndFallsBackToEnglish()
		{
			string saved = BaseImage.currentLangSetting;
			try
			{
				BaseImage.currentLangSetting = "de";
				BaseImage german = new BaseImage(AssetPaths.AssetIconsMisc, "banner_%LANG%", BaseImage.loadType.LOCALIZED);
				Assert.Equal("banner_de", german.assetURI);
				Assert.Equal(AssetPaths.AssetIconsMisc + "banner_de", german.concatURI);
				BaseImage.currentLangSetting = "fr";
				// The language is fixed on the first read of assetURI, so switching to fr
				// afterwards still leaves banner_de.
				Assert.Equal("banner_de", german.assetURI);

				BaseImage.currentLangSetting = "xx";
				BaseImage unknown = new BaseImage(AssetPaths.AssetIconsMisc, "banner_%LANG%", BaseImage.loadType.LOCALIZED);
				// An unknown code such as xx gives the English name.
				Assert.Equal("banner_en", unknown.assetURI);

				BaseImage plain = new BaseImage(AssetPaths.AssetIconsMisc, "banner_%LANG%");
				// Without LOCALIZED, the %LANG% marker stays in the name unchanged.
				Assert.Equal("banner_%LANG%", plain.assetURI);
			}
			finally
			{
				BaseImage.currentLangSetting = saved;
			}
		}

		[Fact]
		public void OnlyListedSpriteSheetsGetTheHalfSizePrefix()
		{
			Assert.Equal("half_mrg_TOWN", AssetMemoryHelper.GetDownsizedName("mrg_TOWN"));
			Assert.Equal("half_vm_01_river1.vmp", AssetMemoryHelper.GetDownsizedName("vm_01_river1.vmp"));
			// The name with its .vmp extension is listed, but the bare name is not, so it stays as
			// it is.
			Assert.Equal("vm_01_river1", AssetMemoryHelper.GetDownsizedName("vm_01_river1"));
			Assert.Equal("TouchCross", AssetMemoryHelper.GetDownsizedName("TouchCross"));
		}

		[Fact]
		public void LowMemoryBlocksWorkerSheetsButNotOthers()
		{
			bool saved = PlatformSettings.LoadVillageWorkerAssets;
			try
			{
				PlatformSettings.LoadVillageWorkerAssets = false;
				Assert.False(AssetMemoryHelper.AssetAllowed("body_farmer"));
				Assert.True(AssetMemoryHelper.AssetAllowed("MRG_town"));
				PlatformSettings.LoadVillageWorkerAssets = true;
				Assert.True(AssetMemoryHelper.AssetAllowed("body_farmer"));

				// The castle's own sheet is not an army sheet, though "MRG_castle_misc" begins with it.
				PlatformSettings.LoadCastleArmyAssets = false;
				// LoadCastleArmyAssets is set back to true in the finally block rather than to a
				// saved value.
				Assert.True(AssetMemoryHelper.AssetAllowed("MRG_castle"));
				Assert.False(AssetMemoryHelper.AssetAllowed("MRG_archer1_sub"));
			}
			finally
			{
				PlatformSettings.LoadVillageWorkerAssets = saved;
				PlatformSettings.LoadCastleArmyAssets = true;
			}
		}
	}
}
