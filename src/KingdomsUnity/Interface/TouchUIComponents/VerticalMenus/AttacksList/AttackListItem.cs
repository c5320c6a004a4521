/*
 * Draws one moving army as a side-menu row. The left label shows the from and to villages, and a
 * right-aligned label laid over it shows the owner, the kind of army and the time left. Friendly
 * non-scout armies also get five unit-count buttons. The constructor sets the texts, icon and
 * buttons once; unityOverridableUpdate recomputes only the countdown on each update, from the
 * army's localEndTime.
 */
namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.AttacksList
{
	using Kingdoms;
	using static Kingdoms.CustomSelfDrawPanel;
	using CommonTypes;
	using System.Drawing;
	using AssetLoading;
	using static Kingdoms.WorldMap;
	using TouchUIComponents.OtherWidgets;

	class AttackListItem : SideNavItem
	{
		LocalArmyData m_army;
		string journey;
		string description;
		bool friendly;
		bool isScout;
		bool isAttack;

		CSDLabel timeLabel = CSDLabel.LabelText();

		public AttackListItem(LocalArmyData army)
		{
			m_army = army;
			isScout = m_army.isScouts();
			isAttack = m_army.isCaptainAttack();

			string homeName = GameEngine.Instance.World.getVillageNameOrType(m_army.travelFromVillageID);
			string targetName = GameEngine.Instance.World.getVillageNameOrType(m_army.targetVillageID);

			// Names over 20 characters are cut to their first 17 plus "...", so a 25-character
			// name becomes exactly 20 characters.
			if (homeName.Length > 20)
				homeName = homeName.Substring(0, 17) + "...";
			if (targetName.Length > 20)
				targetName = targetName.Substring(0, 17) + "...";

			int userid = GameEngine.Instance.World.getVillageUserID(m_army.travelFromVillageID);
			string username = m_army.userID.ToString();

			journey = SK.Text("AllArmiesPanel_From", "From") + ": " + homeName + "\n\r" + SK.Text("SelectArmyPanel_To", "To") + ": " + targetName;

			// Reinforcements count as friendly even when another user sent them.
			friendly = (m_army.userID == RemoteServices.Instance.UserID) || m_army.reinforcements;

			if (friendly)
			{
				description = SK.Text("WorldSelect_Place_Your_Village2", "Your");
			}
			else
			{
				description = SK.Text("GENERIC_Enemy", "Enemy");
			}

			// Kinds are tested in the order scout, captain attack, reinforcements, army.
			// Reinforcements replace the Your/Enemy prefix instead of adding to it.
			if (isScout)
			{
				Icon = GFXLibrary.VillageTabBar_6_Normal;
				description = description + " " + SK.Text("GENERIC_Scout", "Scout");
			}
			else if (isAttack)
            {
				Icon = GFXLibrary.TouchCapture;
				description = description + " " + SK.Text("GENERIC_Captain", "Captain");
            }
			else if (m_army.reinforcements)
			{
				Icon = GFXLibrary.VillageTabBar_7_Normal;
				description = SK.Text("GENERIC_Reinforcements", "Reinforcements");
			}
			else
			{
				Icon = GFXLibrary.tab_5b_normal;
				description = description + " " + SK.Text("SelectArmyPanel_Army", "Army");
			}

			timeLabel.Color = AssetLoader.styleManager.LightTextColor();
			timeLabel.Alignment = CSD_Text_Alignment.CENTER_RIGHT;

			addControl(timeLabel);

			label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Underline);
			label.Alignment = CSD_Text_Alignment.TOP_LEFT;

			label.Text = journey;

			//if it's your army, include unit artwork descriptions
			if (!isScout && friendly)
			{
				// The counts for peasants through catapults sit at x = 4 to 8 minimum button
				// widths along the top of the row.
				artButton(GFXLibrary.Btn_Peasant, m_army.numPeasants, InterfaceMgr.minButtonSize.Width * 4);
				artButton(GFXLibrary.Btn_Archer, m_army.numArchers, InterfaceMgr.minButtonSize.Width * 5);
				artButton(GFXLibrary.Btn_Pikeman, m_army.numPikemen, InterfaceMgr.minButtonSize.Width * 6);
				artButton(GFXLibrary.Btn_Swordsman, m_army.numSwordsmen, InterfaceMgr.minButtonSize.Width * 7);
				artButton(GFXLibrary.Btn_Catapult, m_army.numCatapults, InterfaceMgr.minButtonSize.Width * 8);
			}
		}

		public override void unityOverridableUpdate(Point parentLocation)
		{
			// The time label copies the main label's bounds on each update so it follows any
			// resize. Its right alignment keeps it clear of the top-left journey text.
			timeLabel.Size = label.Size;
			timeLabel.Position = label.Position;

			timeLabel.Text = description + "\n\r";

			double gameTime = DXGraphics.DXTimer.GetCurrentMilliseconds()/1000.0;
			// This gives the seconds remaining. For example, localEndTime 1000.0 at a timer of
			// 940600 ms gives 59.4, shown as 59 seconds; zero or less shows At Target.
			double dTime = m_army.localEndTime - gameTime;

			if (dTime <= 0)
				timeLabel.Text += SK.Text("MarketTradeScreen_At_Target", "At Target");
			else
				timeLabel.Text += VillageMap.createBuildTimeString((int)dTime);
		}

		TouchArtButton artButton(BaseImage sprite, int number, int xpos)
		{
			TouchArtButton button = new TouchArtButton();
			button.ImageNorm = sprite;
			button.Size = InterfaceMgr.minButtonSize;
			button.addLabel(number.ToString());
			button.Position = new Point(xpos, 0);

			addControl(button);

			return button;
		}
	}
}
