using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CommonTypes;
using Stronghold.AuthClient;

namespace Kingdoms
{
	/// <summary>
	/// The troops placed on a castle map in one stroke, which can be selected, moved, thinned out
	/// and removed together.
	/// </summary>
	public class TroopRegiment
	{
		public enum Stance { AGGRESSIVE, DEFENSIVE, MIXED }

		private List<CastleElement> m_troops = new List<CastleElement>();

		public int TroopType
		{
			get { return m_troops.Count > 0 ? m_troops[0].elementType : 0; }
		}

		public List<CastleElement> GetTroops()
		{
			return m_troops;
		}

		public Stance GetStance()
		{
			if (m_troops.All(troop => troop.aggressiveDefender))
				return Stance.AGGRESSIVE;
			if (m_troops.All(troop => !troop.aggressiveDefender))
				return Stance.DEFENSIVE;
			return Stance.MIXED;
		}
	}

	/// <summary>
	/// The player's saved castle presets, kept on the presets server named at login as one text
	/// file, a line "type TAB name TAB data" for each preset. Requests run in the background;
	/// ProcessDispatcher hands their outcome to the waiting callback.
	/// </summary>
	public class PresetManager
	{
		public delegate void PresetsCallback(bool success);

		public class Preset
		{
			public PresetType Type;
			public string Name;
			public string Data;
		}

		private static PresetManager instance;
		private string m_presetURL = string.Empty;
		private string m_presets;
		private List<Preset> m_list;
		private UnityEngine.WWW m_request;
		private PresetsCallback m_callback;

		public static PresetManager Instance
		{
			get
			{
				if (instance == null)
					instance = new PresetManager();
				return instance;
			}
		}

		public void SetPresetURL(string url)
		{
			m_presetURL = url ?? string.Empty;
		}

		public bool IsDataReady
		{
			get { return m_presets != null; }
		}

		/// <summary>
		/// The presets of the file, read from it the first time they are asked for.
		/// </summary>
		private List<Preset> presets
		{
			get
			{
				if (m_list == null)
				{
					m_list = new List<Preset>();
					foreach (string line in (m_presets ?? string.Empty).Split('\n'))
					{
						string[] parts = line.TrimEnd('\r').Split(new char[] { '\t' }, 3);
						PresetType type;
						if (parts.Length == 3 && Enum.TryParse(parts[0], out type))
							m_list.Add(new Preset { Type = type, Name = parts[1], Data = parts[2] });
					}
				}
				return m_list;
			}
		}

		public List<Preset> GetPresets(PresetType type)
		{
			return presets.FindAll(preset => preset.Type == type);
		}

		/// <summary>
		/// Adds a preset to the file; it reaches the server with the next upload.
		/// </summary>
		public Preset AddPreset(PresetType type, string name, string data)
		{
			Preset preset = new Preset { Type = type, Name = name, Data = data };
			presets.Add(preset);
			storePresets();
			return preset;
		}

		public void RemovePreset(Preset preset)
		{
			presets.Remove(preset);
			storePresets();
		}

		private void storePresets()
		{
			m_presets = string.Join("\n", presets.Select(preset => preset.Type + "\t" + preset.Name + "\t" + preset.Data).ToArray());
		}

		public void LoadMobilePresetsFromServer(PresetsCallback callback)
		{
			startRequest(callback);
		}

		/// <summary>
		/// The presets file goes up through the profile server's "uploadpresetsfile" call.
		/// </summary>
		public void SendMobilePresetsToServer(PresetsCallback callback)
		{
			m_callback = callback;
			XmlRpcPresetRequest request = new XmlRpcPresetRequest();
			request.UserGUID = RemoteServices.Instance.UserGuidProfileSite;
			request.SessionID = RemoteServices.Instance.SessionGuidProfileSite;
			request.FileData = m_presets ?? string.Empty;
			XmlRpcPresetProvider provider = XmlRpcPresetProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
			provider.UploadFileData(request, delegate(IPresetProvider sender, IPresetResponse response) { finish(response.SuccessCode == 1); }, null);
		}

		private void startRequest(PresetsCallback callback)
		{
			m_callback = callback;
			if (m_presetURL.Length == 0)
			{
				m_request = null;
				finish(false);
				return;
			}
			string url = m_presetURL + "?user=" + Uri.EscapeDataString(RemoteServices.Instance.UserGuid.ToString());
			m_request = new UnityEngine.WWW(url);
		}

		/// <summary>
		/// Called each frame while a request is out; a finished download becomes the presets.
		/// </summary>
		public void ProcessDispatcher()
		{
			if (m_request == null || !m_request.isDone)
				return;
			bool success = string.IsNullOrEmpty(m_request.error);
			if (success && m_presets == null)
			{
				m_presets = m_request.text ?? string.Empty;
				m_list = null;
			}
			m_request.Dispose();
			m_request = null;
			finish(success);
		}

		private void finish(bool success)
		{
			PresetsCallback callback = m_callback;
			m_callback = null;
			if (callback != null)
				callback(success);
		}
	}
}

namespace CommonTypes
{
	/// <summary>
	/// The captains' commands, by the castle unit ids that carry them (CastlesCommon 100 to 107).
	/// </summary>
	public static class CastleConstants
	{
		public const int command_delaySeconds = CastlesCommon.CASTLE_UNIT_CAPTAIN_DELAY;
		public const int command_captainsCry = CastlesCommon.CASTLE_UNIT_CAPTAIN_RALLYING_CRY;
		public const int command_captainsArrowVolley = CastlesCommon.CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY;
		public const int command_captainsCatapultVolley = CastlesCommon.CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY;
		public const int command_captainsPatrol = CastlesCommon.CASTLE_UNIT_CAPTAIN_BATTLE_CRY;
		public const int command_captainsFireBullets = CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND6;
		public const int command_captainsFireArrows = CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND7;
		public const int command_captainsOilCatapult = CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND8;
	}
}
