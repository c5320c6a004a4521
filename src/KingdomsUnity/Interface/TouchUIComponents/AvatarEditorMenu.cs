/*
 * Edits a working copy of the player's avatar. Init copies the stored avatar into the working
 * copy, unless the editor is coming back from the colour or shield screen. The option buttons
 * randomise the copy, toggle its gender, open those screens nested, or save it. The preview
 * redraws through the copy's update callback once SetAvatarChangeDelegate has been called, and
 * clearAvatarChangeDelegate removes it.
 */
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// Bottom menu of the avatar editor: a preview of the avatar being edited, the category and
	/// item pickers, and options to randomise it, change its gender, colour the chosen part and
	/// save it.
	/// </summary>
	class AvatarEditorMenu : TouchBottomMenu
	{
		readonly CSDImage background = new CSDImage();
		readonly AvatarImage preview = new AvatarImage();
		readonly AvatarCategorySelector categorySelector = new AvatarCategorySelector();
		readonly AvatarItemSelector itemSelector = new AvatarItemSelector();
		/// <summary>
		/// Starts at BODY and survives Init, so the editor reopens on the last chosen category.
		/// </summary>
		AvatarItemType selectedCategory = AvatarItemType.BODY;
		/// <summary>
		/// Set just before a nested sub screen opens; the next Init reads it and clears it.
		/// </summary>
		bool returningFromSubMenu;

		public AvatarEditorMenu()
		{
			background.Image = AssetLoader.styleManager.DarkTint();
			background.Size = new Size(Screen.width, 430 * InterfaceMgr.UIScale);
			addControl(background);
			Size = background.Size;

			preview.ChangeSize(new Size(130 * InterfaceMgr.UIScale, 400 * InterfaceMgr.UIScale));
			preview.MoveAvatar(new Point(InterfaceMgr.padding, InterfaceMgr.border));
			addControl(preview);

			categorySelector.init(onCategorySelected);
			categorySelector.Position = new Point(preview.Rectangle.Right + InterfaceMgr.padding, 0);
			addControl(categorySelector);

			itemSelector.init();
			// Same x as the category selector, directly below it.
			itemSelector.Position = new Point(categorySelector.X, categorySelector.Rectangle.Bottom);
			addControl(itemSelector);

			addOption(new TouchSmallButton(GFXLibrary.TouchPlus, randomise, SK.Text("TOUCH_Z_Randomise", "Random")));
			addOption(new TouchSmallButton(GFXLibrary.TouchPlayer, toggleGender, SK.Text("TOUCH_Z_Gender", "Gender")));
			addOption(new TouchSmallButton(GFXLibrary.TouchEdit, openColours, SK.Text("TOUCH_Z_Colour", "Colour")));
			addOption(new TouchSmallButton(GFXLibrary.TouchTick, save, SK.Text("GENERIC_Save", "Save")));
			addOption(new TouchSmallButton(GFXLibrary.TouchShieldField, openShieldEditor, SK.Text("TOUCH_Z_Shield", "Shield")));
		}

		/// <summary>
		/// Starts the edit from the stored avatar, except when coming back from the colour or shield menu,
		/// where the edit goes on.
		/// </summary>
		public void Init()
		{
			if (!returningFromSubMenu)
			{
				AvatarManager.Instance.WIPAvatar.CopyData(AvatarManager.Instance.StoredAvatar);
			}
			// Cleared every time, so any later opening that does not come from a sub screen starts
			// again from the stored avatar.
			returningFromSubMenu = false;
			preview.SetUp(AvatarManager.Instance.WIPAvatar);
			categorySelector.setSelected(selectedCategory);
			itemSelector.onCategorySelected(selectedCategory);
		}

		public void SetAvatarChangeDelegate()
		{
			// The avatar holds one callback, so this replaces any other, such as the colour
			// menu's, until set again.
			AvatarManager.Instance.WIPAvatar.UpdateCallback = onAvatarChanged;
		}

		public void clearAvatarChangeDelegate()
		{
			AvatarManager.Instance.WIPAvatar.UpdateCallback = null;
		}

		void onAvatarChanged()
		{
			preview.SetUp(AvatarManager.Instance.WIPAvatar);
		}

		void onCategorySelected(AvatarItemType category)
		{
			selectedCategory = category;
			itemSelector.onCategorySelected(category);
		}

		void randomise()
		{
			AvatarManager.Instance.WIPAvatar.Randomise();
			// The working avatar may now hold other items, so the item list for the selected
			// category is rebuilt.
			itemSelector.onCategorySelected(selectedCategory);
		}

		void toggleGender()
		{
			AvatarManager.Instance.WIPAvatar.ToggleGender();
		}

		void openColours()
		{
			returningFromSubMenu = true;
			// The colour screen is given the category chosen here, so it colours that part.
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_AvatarColour(selectedCategory));
		}

		void openShieldEditor()
		{
			returningFromSubMenu = true;
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ShieldEditor());
		}

		void save()
		{
			// Saves the working avatar; the edit stays open.
			AvatarManager.Instance.SaveWIPAvatar();
			InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_AvatarSaved", "Avatar saved"));
		}
	}
}
