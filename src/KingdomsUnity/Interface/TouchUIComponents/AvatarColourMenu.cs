/*
 * Builds a bottom menu with a dark background, an avatar preview and a colour selector, and keeps
 * the preview in step with the avatar being edited. Init sets the part to colour and draws the
 * avatar. SetAvatarChangeDelegate makes every later change to that avatar redraw the preview.
 */
using System.Drawing;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// Bottom menu that colours one part of the avatar being edited, with a preview of the
	/// avatar beside the swatches.
	/// </summary>
	class AvatarColourMenu : TouchBottomMenu
	{
		readonly CSDImage background = new CSDImage();
		readonly AvatarImage preview = new AvatarImage();
		readonly AvatarColourSelector colourSelector = new AvatarColourSelector();
		AvatarItemType category = AvatarItemType.NONE;

		public AvatarColourMenu()
		{
			background.Image = AssetLoader.styleManager.DarkTint();
			// Full screen width and 430 units tall scaled by UIScale; the menu then takes the
			// background's size.
			background.Size = new Size(Screen.width, 430 * InterfaceMgr.UIScale);
			addControl(background);
			Size = background.Size;

			preview.ChangeSize(new Size(130 * InterfaceMgr.UIScale, 400 * InterfaceMgr.UIScale));
			preview.MoveAvatar(new Point(InterfaceMgr.padding, InterfaceMgr.border));
			addControl(preview);

			colourSelector.init();
			// Placed right of the preview and centred vertically in the menu.
			colourSelector.Position = new Point(preview.Rectangle.Right + InterfaceMgr.padding, Height / 2 - colourSelector.Height / 2);
			addControl(colourSelector);
		}

		public void Init(AvatarItemType itemCategory)
		{
			category = itemCategory;
			preview.SetUp(AvatarManager.Instance.WIPAvatar);
			// With NONE, no item is handed to the selector.
			if (category != AvatarItemType.NONE)
			{
				colourSelector.onItemSelected(AvatarManager.Instance.WIPAvatar.GetItem(category));
			}
		}

		public void SetAvatarChangeDelegate()
		{
			AvatarManager.Instance.WIPAvatar.UpdateCallback = onAvatarChanged;
		}

		void onAvatarChanged()
		{
			preview.SetUp(AvatarManager.Instance.WIPAvatar);
		}
	}
}
