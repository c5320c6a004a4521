/*
 * Builds a rounded chip with an icon and a label for a mail link. Tapping it opens the linked
 * player, village or region. setText sets the chip width from the text and then calls resize,
 * which rebuilds the caps, icon and label for that width. For a player link the user ID is
 * requested from the server, and the user info screen opens only when the callback returns a valid
 * ID.
 */
using System.Drawing;
using AssetLoading;
using Kingdoms;
using CommonTypes;
using Kingdoms.Unity.Helper;

namespace KingdomsUnity.Interface.TouchUIComponents
	{
		internal class AttachmentChip:Kingdoms.CustomSelfDrawPanel.CSDHorzExtendingPanel
		{
			public CommonTypes.MailLink link;
			public bool clickable=true;
			
			Kingdoms.CustomSelfDrawPanel.CSDImage icon=new Kingdoms.CustomSelfDrawPanel.CSDImage();
			
			Kingdoms.CustomSelfDrawPanel.CSDLabel label;
			
			public AttachmentChip(CommonTypes.MailLink link)
			{
				this.link=link;
				
				// Player links get the player icon and every other link type gets the map target
				// icon.
				if (link.linkType==CommonTypes.MailLink.LINKTYPE_Player)
				{
					icon.Image=Kingdoms.GFXLibrary.TouchPlayer;
				}
				else
				{
					icon.Image=Kingdoms.GFXLibrary.TouchMapTarget;
				}
			
				this.tint=AssetLoader.styleManager.DarkTextColor();
				
				icon.Colorise=AssetLoader.styleManager.LightTextColor();
				
				this.label=Kingdoms.CustomSelfDrawPanel.CSDLabel.BodyText();
				this.label.Alignment=Kingdoms.CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
				this.label.Color=AssetLoader.styleManager.LightTextColor();
		    	
					
				resize();
				
				setClickDelegate(onClick);
			}
			
			private void resize()
			{
					
				clearControls();
				
				if(!PlatformSettings.RetinaDisplay)

					this.Create(Kingdoms.GFXLibrary.TouchNotification_Left, Kingdoms.GFXLibrary.TouchNotification_Mid, Kingdoms.GFXLibrary.TouchNotification_Right);
				else
					this.Create(Kingdoms.GFXLibrary.TouchNotificationx2_Left, Kingdoms.GFXLibrary.TouchNotificationx2_Mid, Kingdoms.GFXLibrary.TouchNotificationx2_Right);
				
				// The chip takes its height from the left cap image, chosen by RetinaDisplay.
				this.Height=Left.Height;
				
				// A square icon inset by border on every side, e.g. height 28 with border 4 gives
				// a 20x20 icon at (4,4).
				int iconSize=this.Height-Kingdoms.InterfaceMgr.border-Kingdoms.InterfaceMgr.border;
				
				this.icon.Size=new System.Drawing.Size(iconSize,iconSize);
				this.icon.Position=new System.Drawing.Point(Kingdoms.InterfaceMgr.border,Kingdoms.InterfaceMgr.border);
				
				// The label fills the width left after the icon and two more borders.
				this.label.Size=new System.Drawing.Size(Width-this.icon.Rectangle.Right-Kingdoms.InterfaceMgr.border-Kingdoms.InterfaceMgr.border,iconSize);
				this.label.Position=new System.Drawing.Point(icon.Rectangle.Right+Kingdoms.InterfaceMgr.border,Kingdoms.InterfaceMgr.border);
				
				addControl(this.label);
				
				addControl(icon);
				
				
			}
			
			public void setText(string text)
			{
				this.label.Text=text;
				
				// Gives the label a wide box before TextSize is read for the width.
				this.label.Width=1000;
				
				// e.g. border 4, icon 20 and text 80 wide give a chip 4+20+4+80+4 = 112 wide.
				this.Width=Kingdoms.InterfaceMgr.border+this.icon.Width+Kingdoms.InterfaceMgr.border+this.label.TextSize.Width+Kingdoms.InterfaceMgr.border;
				
				resize();
				
				
			}
			
			private void onClick()
			{
				// getVillageLocation returns X of -1 for an unknown village, which the branches
				// below check.
				Point targPoint = new Point(-1, -1);
				
				// A null link or clickable false makes the tap do nothing.
				if (clickable&&link!=null)
				{
					switch (link.linkType)
					{
						case CommonTypes.MailLink.LINKTYPE_Player :
							// The callback is registered before the request is sent, so the reply
							// reaches getUserIDFromNameCallback.
							RemoteServices.Instance.set_GetUserIDFromName_UserCallBack(getUserIDFromNameCallback);
							RemoteServices.Instance.GetUserIDFromName(link.objectName);
							break;
						
						case CommonTypes.MailLink.LINKTYPE_Village:
							targPoint=GameEngine.Instance.World.getVillageLocation(link.objectID);
							if (targPoint.X!=-1)
							{
								InterfaceMgr.Instance.changeTab(0);
								GameEngine.Instance.World.startMultiStageZoom(10000, targPoint.X, targPoint.Y);
								InterfaceMgr.Instance.displaySelectedVillagePanel(link.objectID,false,true,false,false);
								InterfaceMgr.Instance.reactiveMainWindow();
								
							}
							else
							{
								InterfaceMgr.Instance.showAlert(SK.Text("Attachment_Invalid","This attachment is invalid")+"villagenotfound"
									+link.objectID+
									link.objectName);
								
							}
							break;
						
						case CommonTypes.MailLink.LINKTYPE_Region:
							// -1 means the region has no capital, so an alert is shown and nothing
							// else happens.
							int capitalID=GameEngine.Instance.World.getParishCapital(link.objectID);
							if (capitalID==-1)
							{
								InterfaceMgr.Instance.showAlert(SK.Text("Attachment_Invalid","This attachment is invalid")+"notcapital"
									+link.objectID+
									link.objectName);
								return;
							}
							targPoint=GameEngine.Instance.World.getVillageLocation(capitalID);
							if (targPoint.X!=-1)
							{
								InterfaceMgr.Instance.changeTab(0);
								// Region links zoom with 1000 where village links use 10000, and
								// both open the village panel for the target village.
								GameEngine.Instance.World.startMultiStageZoom(1000, targPoint.X, targPoint.Y);
								InterfaceMgr.Instance.displaySelectedVillagePanel(capitalID,false,true,false,false);
								InterfaceMgr.Instance.reactiveMainWindow();
							}
							else
							{
								InterfaceMgr.Instance.showAlert(SK.Text("Attachment_Invalid","This attachment is invalid")+"capitalnotfound"
									+link.objectID+
									link.objectName);
							}
							break;
					}
				}
			}
			
			private void getUserIDFromNameCallback(GetUserIDFromName_ReturnType returnData)
			{
				// A failed lookup or an ID of -1 is dropped with no message to the user.
				if (!returnData.Success || returnData.userID == -1)
				{
					return;
				}
				
				InterfaceMgr.Instance.changeTab(0);
				
				Kingdoms.WorldMap.CachedUserInfo info = new Kingdoms.WorldMap.CachedUserInfo();
				info.userID = returnData.userID;
				
			    InterfaceMgr.Instance.showUserInfoScreen(info);
			}
		}
		
}
