using System.Collections.Generic;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;

namespace Kingdoms
{
	/// <summary>
	/// Side menu of the player's saved presets of one kind (castle layout, defenders or
	/// attackers): a tap puts the preset on the castle and closes the menu, the action icon
	/// deletes it, and the plus option saves the castle as it is now. Presets saved since the
	/// last upload stay highlighted.
	/// </summary>
	class CastlePresetsMenu : TouchSideMenu
	{
		public bool ListModified;
		private PresetType m_type;
		private List<PresetManager.Preset> m_newPresets = new List<PresetManager.Preset>();

		public CastlePresetsMenu()
		{
		}

		public void populateMenu()
		{
			ClearOptions();
			ClearContent();
			SetTitle(SK.Text("GENERIC_Presets", "Presets"));
			addOption(GFXLibrary.TouchPlus, saveCurrent);
		}

		public void populateItems(PresetType type)
		{
			m_type = type;
			ClearContent();
			foreach (PresetManager.Preset preset in PresetManager.Instance.GetPresets(type))
			{
				PresetManager.Preset item = preset;
				SideMenuItem row = addMenuItem(GFXLibrary.TouchPreview, GFXLibrary.TouchDelete, item.Name, delegate { applyPreset(item); });
				row.setActionDelegate(delegate { deletePreset(item); }, true, SK.Text("TOUCH_Preset_Delete", "Delete this preset?") + "\n\n" + item.Name);
				row.IsHighlighted = m_newPresets.Contains(item);
			}
		}

		public bool uploadNeeded()
		{
			return ListModified;
		}

		public void setAsUpdated()
		{
			m_newPresets.Clear();
		}

		/// <summary>
		/// Attacker presets belong to the castle being attacked, the others to the player's own.
		/// </summary>
		private CastleMap presetCastle()
		{
			if (m_type == PresetType.TROOP_ATTACK)
			{
				return GameEngine.Instance.CastleAttackerSetup;
			}
			return GameEngine.Instance.Castle;
		}

		private void saveCurrent()
		{
			CastleMap castle = presetCastle();
			if (castle == null)
			{
				return;
			}
			string name = SK.Text("TOUCH_Preset", "Preset") + " " + (PresetManager.Instance.GetPresets(m_type).Count + 1);
			m_newPresets.Add(PresetManager.Instance.AddPreset(m_type, name, castle.getPresetData(m_type)));
			ListModified = true;
			populateItems(m_type);
		}

		private void applyPreset(PresetManager.Preset preset)
		{
			CastleMap castle = presetCastle();
			if (castle != null)
			{
				castle.applyPreset(m_type, preset.Data);
			}
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
		}

		private void deletePreset(PresetManager.Preset preset)
		{
			PresetManager.Instance.RemovePreset(preset);
			m_newPresets.Remove(preset);
			ListModified = true;
			populateItems(m_type);
		}
	}
}
