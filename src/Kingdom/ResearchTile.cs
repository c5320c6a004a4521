/*
 * Builds one card for the touch research menu, stacking the research name, an item widget for the
 * given type and level, a description and an effect text, with a button at the bottom. The
 * button's Data holds the research type, so one shared click delegate can tell which card was
 * pressed. When the queue has no room, the button reads Queue Full and is disabled with no
 * delegate.
 */
using Kingdoms;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace Kingdom
{
    class ResearchTile : MenuTile
    {
		private CustomSelfDrawPanel.CSDLabel effect;

		public ResearchTile(int researchType, int level, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate onClickDelegate)
			: base()
		{
			changeSize(new System.Drawing.Size(TILEWIDTH* InterfaceMgr.UIScale, TILEHEIGHT* InterfaceMgr.UIScale));
			int rank = GameEngine.Instance.World.getRank();
			int subrank = GameEngine.Instance.World.getRankSubLevel();

			int researchBlocker = -1;
			bool researchBlockedByEffect = false;
			// Whether another research can be queued depends on premium status, so the same card
			// can offer Research on one account and Queue Full on another.
			bool queueIsntFull = GameEngine.Instance.World.UserResearchData.canDoMoreResearch(GameEngine.Instance.World.isAccountPremium());

			CustomSelfDrawPanel.CSDButton button;
			if (!queueIsntFull)
			{

				button = addGenericButtonAlt(SK.Text("Touch_QueueFull", "Queue Full"), null);
				button.Data = researchType;
				button.Enabled = false;
			}
			else
			{
				button = addGenericButton(SK.Text("GENERIC_Research", "Research"), onClickDelegate);
				// The click handler reads this back through the clicked control's Data, so the
				// delegate needs no per-card state.
				button.Data = researchType;
			}
			tileName.Position = new System.Drawing.Point(InterfaceMgr.padding, InterfaceMgr.padding);
			tileName.Alignment = Kingdoms.CustomSelfDrawPanel.CSD_Text_Alignment.TOP_CENTER;
			tileName.Text = ResearchData.getResearchName(researchType);
			// Fitting the name to its text height lets the widget be placed just under the title.
			tileName.Height = tileName.TextSize.Height;




			string description = ResearchData.getDescriptionText(researchType, level);		

			TouchResearchItem widget = new TouchResearchItem(new CommonTypes.Research(researchType, level));
			addControl(widget);
			widget.centerHorizontally(tileName.Rectangle.Bottom + InterfaceMgr.border);
			int contextBottom = button.Rectangle.Top - InterfaceMgr.padding;
			

		

			string effectTxt = ResearchData.getEffectText(researchType, level, GameEngine.Instance.World.ThirdAgeWorld, GameEngine.Instance.World.FourthAgeWorld, GameEngine.Instance.World.SixthAgeWorld, GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1, GameEngine.Instance.LocalWorldData);


			int researchBlocker2 = 0;
			int researchBlocker3 = -1;
			int researchBlocker4 = -1;
			int researchBlocker5 = -1;
			// Checks the level after the player's live one (research[type] + 1); the blocker
			// values start at -1 so only values of 0 or more set by the call count below.
			int researchItemToOpen = ResearchData.getOpenedResearch(researchType, GameEngine.Instance.World.UserResearchData.research[researchType] + 1, GameEngine.Instance.LocalWorldData.Alternate_Ruleset, ref researchBlocker3, ref researchBlocker4, ref researchBlocker5);

			CustomSelfDrawPanel.CSDImage description_control = addLabel(description, false, widget.Rectangle.Bottom + InterfaceMgr.padding);
			// The effect text gets the flag true when the next level opens another research or
			// reports any blocker.
			if(researchBlocker3 >= 0 ||researchBlocker4 >= 0 || researchBlocker5 >= 0||researchItemToOpen >= 0)
				addLabel(effectTxt, true, description_control.Rectangle.Bottom + InterfaceMgr.border);
			else
				addLabel(effectTxt, false, description_control.Rectangle.Bottom + InterfaceMgr.border);
				
		}



    }
}
