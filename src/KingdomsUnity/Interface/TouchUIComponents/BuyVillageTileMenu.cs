  /*
   * Builds a horizontal menu of ten village-purchase tiles and sends the purchase request when one
   * is tapped. populateMenu prices every tile the same from the world's base gold cost, the
   * distance between the two selected villages and the number of villages owned, and adds an
   * honour cost taken from the research data. A toggle button holds whether peace time is
   * requested, and buyVillage sends that flag with the tapped tile's Data value. The server reply
   * goes to buyVillageCallback, which updates gold and army data or shows an error box.
   */
  using System.Collections.Generic;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.MenuTiles;
namespace KingdomsUnity.Interface.TouchUIComponents
{
  internal class BuyVillageTileMenu : HorizontalTileMenu
  {
    private Kingdoms.CustomSelfDrawPanel.CSDButton peaceTimeBtn = new Kingdoms.CustomSelfDrawPanel.CSDButton();
    private TouchResourceCircle gold = new TouchResourceCircle(GameResource.GOLD);
    private TouchResourceCircle captains = new TouchResourceCircle(GameResource.CAPTAINS);
    private int honourCost;
    private bool converting;
    private bool callInProgress;
    /// <summary>
    /// Starts true so that it matches the confirm tint the constructor gives the button;
    /// togglePeaceTime keeps the flag and the colour in step.
    /// </summary>
    private bool peaceTimeEnabled = true;

    public BuyVillageTileMenu()
    {
      this.peaceTimeBtn.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.TouchInterdiction);
      this.peaceTimeBtn.tint = AssetLoading.AssetLoader.styleManager.ButtonConfirmColor();
      this.peaceTimeBtn.Text.Text = SK.Text("BuyVillagePopup_3_Day_Peace_Time", "3 Day Peace Time ");
      this.peaceTimeBtn.setClickDelegate(new Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.togglePeaceTime));
      this.addResource((Kingdoms.CustomSelfDrawPanel.CSDControl) this.peaceTimeBtn);
      this.addResource((Kingdoms.CustomSelfDrawPanel.CSDControl) this.captains);
      this.addResource((Kingdoms.CustomSelfDrawPanel.CSDControl) this.gold);
    }

    /// <summary>
    /// Flips the peace-time flag and recolours the button: confirm colour while enabled, normal
    /// colour while disabled.
    /// </summary>
    private void togglePeaceTime()
    {
      this.peaceTimeEnabled = !this.peaceTimeEnabled;
      if (this.peaceTimeEnabled)
        this.peaceTimeBtn.SetColor(AssetLoading.AssetLoader.styleManager.ButtonConfirmColor());
      else
        this.peaceTimeBtn.SetColor(AssetLoading.AssetLoader.styleManager.ButtonNormalColor());
    }

    public void populateMenu()
    {
      this.MenuContent.clearControls();
      double towerGoldCost = (double) GameEngine.Instance.LocalWorldData.villageGoldCost;
      double villageDistance = GameEngine.Instance.World.calcVillageDistance(InterfaceMgr.Instance.getSelectedMenuVillage(), InterfaceMgr.Instance.SelectedVillage) * GameEngine.Instance.LocalWorldData.villageCostDistanceMultiplier;
      // Distance-scaled price per village, for example base 1000, distance 2 and multiplier 0.5
      // give 1000 * (1 + 1) = 2000.
      double num1 = towerGoldCost * (villageDistance + 1.0);
      int numVillages = GameEngine.Instance.World.numVillagesOwned();
      // The per-village price is truncated to an int, then scaled by the villages already owned:
      // 2000 with 3 villages gives 6000, and owning none gives 0.
      int num2 = (int) num1;
      int num3 = num2 * numVillages;
      double cost = (double) num3;
      this.honourCost = ResearchData.getVillageBuyHonourCost(numVillages);
      List<MenuTile> tiles = new List<MenuTile>();
      // Builds exactly ten tiles with indices 0 to 9, all with the same gold and honour cost and
      // the same click handler.
      for (int index = 0; index <= 9; ++index)
      {
        BuyVillageTile buyVillageTile = new BuyVillageTile(true, index, cost, this.honourCost, new Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(this.buyVillage));
        tiles.Add((MenuTile) buyVillageTile);
      }
      this.layoutTiles(tiles);
      this.gold.ShowResources();
      this.captains.ShowResources();
    }

    /// <summary>
    /// Reads Data from the control that was just clicked, which is the tapped tile, and stops at
    /// once if no control is recorded.
    /// </summary>
    private void buyVillage()
    {
      int data = 0;
      CSDButton staticClickedControl = (CSDButton) CSDControl.StaticClickedControl;
      if (staticClickedControl != null)
      {
        data = staticClickedControl.Data;
      }
      else
      {
        return;
      }
      if (this.converting)
        return;
      // The callback is registered before the request so the reply is routed to
      // buyVillageCallback.
      RemoteServices.Instance.set_BuyVillage_UserCallBack(new RemoteServices.BuyVillage_UserCallBack(this.buyVillageCallback));
      RemoteServices.Instance.BuyVillage(InterfaceMgr.Instance.getSelectedMenuVillage(), InterfaceMgr.Instance.SelectedVillage, data, GameEngine.Instance.World.CurrentVillageFactionsPos, this.peaceTimeEnabled);
      // The screen returns to the normal world state right away, without waiting for the server
      // reply.
      InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
    }

    private void buyVillageCallback(BuyVillage_ReturnType returnData)
    {
      if (returnData.Success)
      {
        GameEngine.Instance.World.setGoldData(returnData.currentGoldLevel, returnData.currentGoldRate);
        // Without army data the callback stops after updating gold, so captain counts stay as they
        // were.
        if (returnData.armyData == null)
          return;
        GameEngine.Instance.World.doGetArmyData(new ArmyReturnData[1]
        {
          returnData.armyData
        }, null, false);
        VillageMap village = GameEngine.Instance.getVillage(returnData.m_villageID);
        if (village == null)
          return;
        // One captain is taken from the village named in the reply, and only if that village is
        // loaded locally.
        --village.m_numCaptains;
      }
      else
      {
        // A failed purchase shows the server's error code and ID, turned into text, in a message
        // box.
        MyMessageBoxPopUp messageBox = new MyMessageBoxPopUp();
        messageBox.init(ErrorCodes.getErrorString(returnData.m_errorCode, returnData.m_errorID), SK.Text("BuyVillagePopup_Error", "BuyVillage Error"), 2, (Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate) null, true, 0, 30);
      }
    }
  }
}
