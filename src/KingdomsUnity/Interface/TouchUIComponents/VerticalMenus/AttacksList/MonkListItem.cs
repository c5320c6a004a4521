/*
 * Draws one travelling monk as a side-menu row, laid out like the army and merchant rows: the
 * journey on the left, and a right-aligned label over it with the direction and a countdown
 * rebuilt on each update from localEndTime.
 */
namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.AttacksList
{
	using Kingdoms;
	using static Kingdoms.CustomSelfDrawPanel;
	using CommonTypes;
	using System.Drawing;
	using AssetLoading;
	using TouchUIComponents.OtherWidgets;
	using static Kingdoms.WorldMap;

	class MonkListItem : SideNavItem
	{
		LocalPerson m_monk;
		string journey;
		string description;
		bool friendly;

		CSDLabel timeLabel = CSDLabel.LabelText();

		public MonkListItem(LocalPerson monk)
		{
			m_monk = monk;

			string homeName = GameEngine.Instance.World.getVillageNameOrType(m_monk.person.homeVillageID);
			string targetName = GameEngine.Instance.World.getVillageNameOrType(m_monk.person.targetVillageID);

			if (homeName.Length > 20)
				homeName = homeName.Substring(0, 17) + "...";
			if (targetName.Length > 20)
				targetName = targetName.Substring(0, 17) + "...";

			journey = SK.Text("AllArmiesPanel_From", "From") + ": " + homeName + "\n\r" + SK.Text("SelectArmyPanel_To", "To") + ": " + targetName;

			// Outgoing means the monk's home village belongs to the player. Only outgoing monks
			// name their command; incoming ones show the direction alone.
			friendly = GameEngine.Instance.World.isUserVillage(m_monk.person.homeVillageID);

			if (friendly)
			{
				description = SK.Text("Touch_OutgoingMonk", "Outgoing Monk") + " (" + MonkCommands.getName(m_monk.person.command) + ")";
			}
			else
			{
				description = SK.Text("Touch_IncomingMonk", "Incoming Monk");
			}

			Icon = GFXLibrary.TouchScreenMonk;

			timeLabel.Color = AssetLoader.styleManager.LightTextColor();
			timeLabel.Alignment = CSD_Text_Alignment.CENTER_RIGHT;

			addControl(timeLabel);

			label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Underline);
			label.Alignment = CSD_Text_Alignment.TOP_LEFT;

			label.Text = journey;
		}

		public override void unityOverridableUpdate(Point parentLocation)
		{
			// Copying the main label's bounds on each update keeps the overlay aligned after
			// resizes.
			timeLabel.Size = label.Size;
			timeLabel.Position = label.Position;

			timeLabel.Text = description + "\n\r";

			double gameTime = DXGraphics.DXTimer.GetCurrentMilliseconds() / 1000.0;
			// Remaining time is cut to whole seconds, and zero or less shows At Target.
			double dTime = m_monk.localEndTime - gameTime;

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
