using System.Drawing;
using CommonTypes;
using AssetLoading;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace Kingdoms
{
	/// <summary>
	/// Bottom menu shown while a castle piece or a village building is being placed: cancel and
	/// place buttons, and the stocks the piece is paid from (the village's for a village building,
	/// the castle's otherwise).
	/// </summary>
	class PlaceCastleConstructionMenu : HorizontalTileMenu
	{
		public TouchSmallButton confirmButton;
		private TouchResourceDisplay resources;

		public PlaceCastleConstructionMenu()
		{
			shorten(0);
		}

		/// <summary>
		/// Rebuilds the menu; a null cancel delegate leaves out the cancel button.
		/// </summary>
		public void populateMenu(CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate confirmDelegate, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate cancelDelegate, bool village, bool moving = false)
		{
			MenuContent.clearControls();
			clearTopRow();

			if (cancelDelegate != null)
			{
				TouchSmallButton cancelButton = new TouchSmallButton();
				cancelButton.ImageNorm = GFXLibrary.TouchCross;
				cancelButton.Size = InterfaceMgr.minButtonSize;
				cancelButton.addLabel(SK.Text("GENERIC_Cancel", "Cancel"));
				cancelButton.setClickDelegate(cancelDelegate);
				addOption(cancelButton);
			}

			confirmButton = new TouchSmallButton();
			confirmButton.ImageNorm = GFXLibrary.TouchTick;
			confirmButton.SetFlatIconColors(ARGBColors.White, AssetLoader.styleManager.ButtonConfirmColor());
			confirmButton.Size = InterfaceMgr.minButtonSize;
			confirmButton.addLabel(moving ? SK.Text("GENERIC_Move", "Move") : SK.Text("GENERIC_Place", "Place"));
			confirmButton.setClickDelegate(confirmDelegate);
			addOption(confirmButton);

			if (village)
			{
				resources = new TouchResourceDisplay(new GameResource[] { GameResource.GOLD, GameResource.WOOD, GameResource.STONE });
			}
			else
			{
				resources = new TouchResourceDisplay(new GameResource[] { GameResource.WOOD, GameResource.STONE, GameResource.IRON, GameResource.PITCH });
			}
			addResource(resources);
			showResources(true);
		}

		public void showResources(bool show)
		{
			if (resources != null)
			{
				resources.Visible = show;
				resources.ShowResources();
				adjustResourceSpacing();
			}
		}

		public override void unityOverridableUpdate(Point parentLocation)
		{
			base.unityOverridableUpdate(parentLocation);
			if (resources != null && resources.Visible)
			{
				resources.ShowResources();
			}
		}
	}
}
