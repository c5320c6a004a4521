/*
 * Builds the touch-menu card for one castle piece: a circle frame with its sprite, its name, and
 * either a Build button or the requirement that blocks it. Ids 65 and 66 are looked up as 34 and
 * 33, while the Build button keeps the id passed in. For six limited piece types the card counts
 * placed pieces against an allowance, may show them as placed/allowed, and hides Build once the
 * allowance is reached. canPlaceCastleItem decides whether the piece is unlocked at all, from the
 * current village's research and, for some ids, the parish capital's research.
 */
using Kingdoms;
using System.Drawing;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace Kingdoms
{
    class CastleBuildingTile : MenuTile
    {
		public CastleBuildingTile(int building_id, AssetLoading.BaseImage sprite, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate callback)
			: base()
		{
			changeSize(new System.Drawing.Size(TILEWIDTH* InterfaceMgr.UIScale, TILEHEIGHT* InterfaceMgr.UIScale));
			
			bool canPlaceBuilding;
            bool fortificationGood = true;
            

            bool ignoreInstallationLimit = false;
			// build_id keeps the id as passed in for the Build button's Data, while building_id
			// may be remapped below and is used for every lookup.
			int build_id = building_id;
			if (building_id == 65)
			{
				building_id = 34;
			}
			if (building_id == 66)
			{
				building_id = 33;
			}

			canPlaceBuilding = canPlaceCastleItem(building_id);

            // expectedNumber stays -1 for pieces without a limit, and that value suppresses the
            // count overlay.
            int expectedNumber = -1;
            int numInstalled = 0;

            
  
            if (building_id == 44 || building_id == 41 || building_id == 42 || building_id == 31 || building_id == 35 || building_id == 75)
            {
                if (building_id == 44)
                {
                    numInstalled = GameEngine.Instance.Castle.countBombards();
                    // The allowance comes from the parish capital's research; for example, a
                    // Research_Leadership of 3 allows 3 pieces of id 44.
                    expectedNumber = GameEngine.Instance.Village.m_parishCapitalResearchData.Research_Leadership;
                }else if (building_id == 41)
                {
                    numInstalled = GameEngine.Instance.Castle.countTurrets();
                expectedNumber = GameEngine.Instance.Village.m_parishCapitalResearchData.Research_CAP_Turrets;
            }else if (building_id == 42)
                {
                    numInstalled = GameEngine.Instance.Castle.countBallistas();
                expectedNumber = GameEngine.Instance.Village.m_parishCapitalResearchData.Research_CAP_Ballista;
            }else if (building_id == 31)
                {
                    numInstalled = GameEngine.Instance.Castle.countGuardHouses();
                    // Integer division by troops per guard house, then 5 is taken off in a capital
                    // and 2 elsewhere; a quotient of 10 gives 5 in a capital and 8 in any other
                    // village.
                    expectedNumber = WIDETILEWIDTH / GameEngine.Instance.LocalWorldData.castle_troopsPerGuardHouse;
                    if (!GameEngine.Instance.World.isCapital(GameEngine.Instance.Village.VillageID))
                    {
                        expectedNumber -= 2;
                    }
                    else
                    {
                        expectedNumber -= 5;
                    }
                }
                else if (building_id == 35)
                {
                    numInstalled = GameEngine.Instance.Castle.countMoat();
                    expectedNumber = GameEngine.Instance.LocalWorldData.Castle_Max_Moat_Tiles;
                }
                else if (building_id == 75)
                {
                    numInstalled = GameEngine.Instance.Castle.countPlacedOilPots();
                    // The allowance scales with completed smelters: 3 completed smelters with
                    // castle_oilPerSmelter of 4 allow 12 placed pots.
                    expectedNumber = GameEngine.Instance.LocalWorldData.castle_oilPerSmelter * GameEngine.Instance.Castle.countCompletedSmelters();
                }
                else if (building_id == 43)
                {
                    if (GameEngine.Instance.Village.m_parishCapitalResearchData.Research_CAP_Tunnellors > 0)
                    {
                        numInstalled = 0;
                        expectedNumber = 1;//you always get 1
                    }
                    else
                    {
                    numInstalled = 0;
                    expectedNumber = -1;//you get nothing
                    }
                }

                // At or over the allowance the Build button is left out; for example, 3 placed of
                // 3 allowed sets this to false.
                if (expectedNumber <= numInstalled)
                    fortificationGood = false;

                }
            CircleFrame circleFrame = addCircleFrame();
            CircleFramePage page1 = new CircleFramePage(null, InterfaceMgr.bigButtonSize);
            circleFrame.addPage(page1);

            // Only pieces with an allowance of 0 or more get the overlay; 3 placed of 5 allowed
            // reads 3/5.
            if(expectedNumber > -1)
            {
                CircleTextOverlay textOver =circleFrame.addTextOverlay(InterfaceMgr.Corner.TOPLEFT);
                textOver.Text = numInstalled + "/" + expectedNumber;


            }

            CustomSelfDrawPanel.CSDImage image = new CustomSelfDrawPanel.CSDImage();
			image.Image = GFXLibrary.getCastleSpriteBaseImage(building_id);
            // The sprite's own size is scaled by UIScale/2 with integer math, and id 75 is then
            // doubled again.
            image.Size = new Size(image.Width * InterfaceMgr.UIScale/2, image.Height * InterfaceMgr.UIScale/2);
            if (building_id == 75)
            {
                image.Size = new Size(image.Width * 2, image.Height * 2);
            }

            if (building_id == 14)
            {
                // Id 14 is raised: its top sits 5/8 of its height above the page centre instead of
                // half, so an image 80 tall sits 10 higher.
                image.Position = (new Point(page1.Width / 2 - (image.Width / 2), page1.Height / 2 - (image.Height *5/8)));
            }
            else
            {
                image.Position = (new Point(page1.Width / 2 - (image.Width / 2), page1.Height / 2 - (image.Height / 2)));
            }

            page1.addControl(image);

			// The name uses the remapped id, so 65 and 66 show the same names as 34 and 33.
			tileName.Text = CommonTypes.CastlesCommon.getPieceName(building_id);
            //change colors if never researched
            if (canPlaceBuilding)
            {
                // Requirements are shown for unlocked pieces, but the Build button is added only
                // if the allowance check passed, so a full piece shows requirements with no
                // button.
                addRequirementDisplay(CastleMap.GetCastleBuildingRequirements(building_id));
                if (fortificationGood)
                {
                    var b = addGenericButton(SK.Text("Touch_Build","Build"), callback);
                    b.Data = build_id;//set the button not the tile to hava the castle id
                }



			}else{
                //color the whole tile dull
                image.Colorise = AssetLoading.AssetLoader.styleManager.DarkTextColor();

                CommonTypes.Research research = CastleMap.getCastleBuildingTechRequirement(building_id);
                setBorderColour(AssetLoading.AssetLoader.styleManager.DarkTextColor());

                // With no tech requirement the lock comes from the parish capital, so the card
                // shows the capital building from getCapitalRequirement and a button that opens
                // the parish screen.
                if (research == null)
                {
                    int capRes = getCapitalRequirement(building_id);
                    addBuildingRequirement(capRes,true);
                    CustomSelfDrawPanel.CSDButton button = addGenericButtonAlt(SK.Text("GENERIC_Parish", "Parish"),goToParishScreen);
                }else{

                    addTechRequirement(research, goToResearchScreen);
                    // This button has no delegate; the tech requirement entry carries the link to
                    // the research screen.
                    CustomSelfDrawPanel.CSDButton button = addGenericButtonAlt(SK.Text("Touch_NotResearched", "Not Researched"), null);
                }
            }
		}

        /// <summary>
        /// Maps the four capital-dependent piece ids to the capital building shown as their
        /// requirement; every other id gives -1.
        /// </summary>
        private int getCapitalRequirement(int building_id)
        {
            if (building_id == 41)return 121;
            if (building_id == 43) return 122;
            if (building_id == 42) return 123;
            if (building_id == 44) return 115;
            return -1;
        }

        private void goToParishScreen()
        {
            // The capital screen needs both the selected village and its parent village, which is
            // looked up from the world.
            int owningCAPVillageID = GameEngine.Instance.World.getVillageParent(InterfaceMgr.Instance.OwnSelectedVillage);
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new KingdomsUnity.Interface.Screens.ScreenState_CapitalNormal(InterfaceMgr.Instance.OwnSelectedVillage, owningCAPVillageID));
        }
        private void goToResearchScreen()
        {

            // Reversible, so the player can come back here; category 0 is the value the research
            // menu uses for its industry tab.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new KingdomsUnity.Interface.Screens.ScreenState_Research(0));

        }





        /// <summary>
        /// Returns whether a piece type is unlocked for the current village. Ids of 2000 or more
        /// and ids 70 to 73 always pass; others need a Defences or Fortification level, captains
        /// research, or parish capital research, and any id without a case fails. For example,
        /// Research_Fortification 3 unlocks 33, 66, 39, 40, 21, 34 and 65, but not 11, which needs
        /// 4.
        /// </summary>
        public bool canPlaceCastleItem(int pieceType)
        {
            if (pieceType >= 2000)
                return true;


            // Research is read for the current village on each call.
            ResearchData playerResearch = GameEngine.Instance.World.GetResearchDataForCurrentVillage();

            int fortlevel = playerResearch.Research_Fortification;
            int defencelevel = playerResearch.Research_Defences;
            WorldData lwd = GameEngine.Instance.LocalWorldData;

            switch (pieceType)
            {
                case 75:
                    if (defencelevel >= 5)
                        return true;
                    break;
                case 31:
                    if (defencelevel >= 1)
                        return true;
                    break;
                case 36:
                    if (defencelevel >= 2)
                        return true;
                    break;
                case 32:
                    if (defencelevel >= 5)
                        return true;
                    break;
                case 35:
                    if (defencelevel >= 7)
                        return true;
                    break;
                case 33:
                // 66 shares the threshold of 33, and 65 shares that of 34 below, matching the
                // remap in the constructor.
                case 66:
                    if (fortlevel >= 1)
                        return true;
                    break;
                case 39:
                case 40:
                    if (fortlevel >= 1)
                        return true;
                    break;
                case 21:
                    if (fortlevel >= 2)
                        return true;
                    break;
                case 34:
                case 65:
                    if (fortlevel >= 3)
                        return true;
                    break;

                case 11:
                    if (fortlevel >= 4)
                        return true;
                    break;
                case 12:
                    if (fortlevel >= 5)
                        return true;
                    break;
                case 13:
                    if (fortlevel >= 7)
                        return true;
                    break;
                case 14:
                    if (fortlevel >= 8)
                        return true;
                    break;
                case 37:
                case 38:
                    if (fortlevel >= 6)
                        return true;
                    break;
                case 70:
                    return true;
                case 72:
                    return true;
                case 73:
                    return true;
                case 71:
                    return true;


                case 85:

                    if (playerResearch.Research_Captains > 0)
                        return true;

                    break;

                case 44:
                    // Refused only when the village and its parish capital research are both
                    // present and the level is 0 or less; if either is null the piece is allowed.
                    // The same rule holds for ids 41, 43 and 42 below.
                    if (GameEngine.Instance.Village != null&& GameEngine.Instance.Village.m_parishCapitalResearchData != null&&GameEngine.Instance.Village.m_parishCapitalResearchData.Research_Leadership <= 0)
                        return false;
                    else
                        return true;
                case 41:
                    if (GameEngine.Instance.Village != null&& GameEngine.Instance.Village.m_parishCapitalResearchData != null&&GameEngine.Instance.Village.m_parishCapitalResearchData.Research_CAP_Turrets <= 0)
                        return false;
                    else
                        return true;
                case 43:
                    if (GameEngine.Instance.Village != null && GameEngine.Instance.Village.m_parishCapitalResearchData != null && GameEngine.Instance.Village.m_parishCapitalResearchData.Research_CAP_Tunnellors <= 0)
                        return false;
                    else
                        return true;
                case 42:
                    if (GameEngine.Instance.Village != null&& GameEngine.Instance.Village.m_parishCapitalResearchData != null&&GameEngine.Instance.Village.m_parishCapitalResearchData.Research_CAP_Ballista <= 0)
                        return false;
                    else
                        return true;
            }


           

            // Any id without a case, or whose threshold was not met, ends here as locked.
            return false;
        }
    }
}
