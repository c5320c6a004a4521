/*
 * Keeps the player's settings in public fields and copies them to and from Unity PlayerPrefs by
 * reflection, so every public instance field is stored without any per-field code. load builds an
 * instance with the field defaults and overwrites each field that has a stored key. Save writes
 * every field back and flushes. Reset deletes every key, so the next load returns the defaults.
 * Only bool, int and string fields fit this scheme.
 */
using System.Reflection;
using UnityEngine;

namespace Kingdoms
{
	/// <summary>
	/// The player's settings, held in memory and stored in PlayerPrefs, one key per setting named
	/// MYSETTINGS_&lt;Name&gt;. Bools are stored as 0 or 1.
	/// </summary>
	public class MySettings
	{
		/// <summary>
		/// Prefix of every stored key. Changing it, or renaming a field, changes the key, so values
		/// stored under the old key are no longer read.
		/// </summary>
		private const string KEY = "MYSETTINGS_";

		/// <summary>
		/// The initializer of each field below is the value load keeps when no key is stored for
		/// it, e.g. MusicVolume stays 50.
		/// </summary>
		public string LanguageIdent = "en";
		public string Username = string.Empty;
		public string Password = string.Empty;
		public string GuestID = string.Empty;
		public string GuestUsername = string.Empty;
		public bool IsGuestAccount = false;
		public bool NeverLoggedIn = true;
		public bool HasLoggedIn = false;
		public bool IsNewPlayer = false;
		public bool AutoLogin = false;
		public int LoginCount = 0;
		public int LastWorldID = -1;

		public bool Music = true;
		public bool SFX = true;
		public bool BattleSFX = true;
		public bool Environmentals = true;
		public int MusicVolume = 50;
		public int SFXVolume = 100;
		public int EnvironmentalVolume = 50;

		public bool SeasonalSpecialFX = true;
		public bool SeasonalWinterLandscape = true;
		public bool CastleWalls = false;
		public bool viewVillageIDs = false;
		public bool viewCapitalIDs = false;
		public bool ShowProductionInfo = true;
		public bool UseMapTextBorders = true;
		public bool ConfirmPlayCard = true;
		public bool OpenMultipleCardPacks = false;
		public bool BuyMultipleCardPacks = false;
		public bool SETTINGS_showTooltips = true;
		public bool SETTINGS_instantTooltips = false;
		public bool FlashingTaskbarAttack = true;
		public bool SendAnalytics = false;
		public bool SeenAnalyticsPrompt = false;
		public bool DisableEveryplay = false;
		public bool DisableParishFTUE = false;
		public bool OldSprites = false;
		public bool NoSprites = false;
		public bool MapScreenNoUpdate = false;
		public bool MapScreenNoArmyUpdate = false;
		public bool MapScreenNoArmyDraw = false;
		public bool MapScreenNoVillageUpdate = false;
		public bool MapScreenNoVillageDraw = false;
		public bool MapScreenNoText = false;
		public bool MapScreenNoTiles = false;
		public int palette = 0;

		/// <summary>
		/// The game always runs full screen, so the size is the screen's.
		/// </summary>
		public int ScreenWidth
		{
			// These are properties, not fields, so GetFields skips them and the screen size is
			// never stored.
			get { return Screen.width; }
		}

		public int ScreenHeight
		{
			get { return Screen.height; }
		}

		public static bool Int2Bool(int value)
		{
			// Any non-zero value reads as true, e.g. a stored 2 gives true.
			return value != 0;
		}

		/// <summary>
		/// Defaults, overwritten by every setting that has been stored.
		/// </summary>
		public static MySettings load()
		{
			MySettings settings = new MySettings();
			// Public instance fields only, so private state or a static field added here would not
			// be stored.
			foreach (FieldInfo field in typeof(MySettings).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				string key = KEY + field.Name;
				// A missing key leaves the field at its default rather than at the PlayerPrefs
				// fallback value.
				if (!PlayerPrefs.HasKey(key))
				{
					continue;
				}
				if (field.FieldType == typeof(bool))
				{
					field.SetValue(settings, Int2Bool(PlayerPrefs.GetInt(key)));
				}
				else if (field.FieldType == typeof(int))
				{
					field.SetValue(settings, PlayerPrefs.GetInt(key));
				}
				else
				{
					// Every type that is neither bool nor int takes the string path, so a field of
					// another type would not fit this read.
					field.SetValue(settings, PlayerPrefs.GetString(key));
				}
			}
			return settings;
		}

		public void Save()
		{
			foreach (FieldInfo field in typeof(MySettings).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = field.GetValue(this);
				if (field.FieldType == typeof(bool))
				{
					// A bool is stored as an int, e.g. Music = false becomes MYSETTINGS_Music = 0,
					// and Int2Bool turns it back on load.
					PlayerPrefs.SetInt(KEY + field.Name, (bool)value ? 1 : 0);
				}
				else if (field.FieldType == typeof(int))
				{
					PlayerPrefs.SetInt(KEY + field.Name, (int)value);
				}
				else
				{
					// A null string is stored as empty, so after a load the field holds "" rather
					// than null.
					PlayerPrefs.SetString(KEY + field.Name, (string)value ?? string.Empty);
				}
			}
			// Flushes PlayerPrefs to storage, not only to memory.
			PlayerPrefs.Save();
		}

		public void savePrefs()
		{
			Save();
		}

		/// <summary>
		/// Removes every stored setting, so the next load gives the defaults.
		/// </summary>
		public static void Reset()
		{
			// Only the stored keys go; an instance already in memory keeps its values, and a later
			// Save on it writes them all back.
			foreach (FieldInfo field in typeof(MySettings).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				PlayerPrefs.DeleteKey(KEY + field.Name);
			}
			PlayerPrefs.Save();
		}
	}
}
