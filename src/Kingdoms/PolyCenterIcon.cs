/*
 * Places a round, clickable marker for a named map region. The constructor picks a title crown
 * from the map text type. When the text is linked to a player, it also shows that player's shield,
 * tints the icon by the player's house and keeps the capital village id for clicks. Callers centre
 * it on a screen point with SetPosition or updatePosition. draw paints inside a GUI group twice
 * the button's height, so the crown can sit above the circle.
 */
using System;
using System.Drawing;

using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.UnityHelpers;
using UnityEngine;

namespace Kingdoms
{
	public class PolyCenterIcon : TouchSmallButton
	{
		private UnityImage crown; //Small icon that represents the owner's title
		public bool touched = false;
		public bool showing = false;
		/// <summary>
		/// Written by updatePosition when the target point lies outside the screen, and then used
		/// to hide the icon.
		/// </summary>
		private bool offscreen = false;

		public string name;

		public bool ShowText = true;

		/// <summary>
		/// ShowText is stored before initCentreIcon runs, because initCentreIcon reads it to decide
		/// whether to add the name label.
		/// </summary>
		public PolyCenterIcon(WorldMap.MapText mapText, bool showText)
		{
			ShowText = showText;

			initCentreIcon(mapText);
		}

		public PolyCenterIcon(WorldMap.MapText mapText)
		{
			initCentreIcon(mapText);
		}

		private void initCentreIcon(WorldMap.MapText mapText)
		{
			// draw shrinks the inner image to 60% of the button and raises it by 10 UI-scaled
			// pixels.
			iconRatio = 0.6f;
			iconOffset = new Point(0, -10 * InterfaceMgr.UIScale);

			buttonBase = GFXLibrary.TouchResourceCircle;

			// Only these five types choose a crown; any other type leaves crown unassigned.
			switch (mapText.type)
			{
				case WorldMap.MapTextType.DEBUG:
					{
						crown = AssetLoading.BaseImage.Blank;
						break;
					}
				case WorldMap.MapTextType.PARISH:
					{
						crown = GFXLibrary.TitleIcon_Steward;
						break;
					}
				case WorldMap.MapTextType.COUNTY:
					{
						crown = GFXLibrary.TitleIcon_Sheriff;
						break;
					}
				case WorldMap.MapTextType.PROVINCE:
					{
						crown = GFXLibrary.TitleIcon_Governor;
						break;
					}
				case WorldMap.MapTextType.COUNTRY:
					{
						crown = GFXLibrary.TitleIcon_King;
						break;
					}
			}

			//change colour based on faction
			//Faction colour is to help players remember which village they are in, possible issue for viewer mode not having that option
			System.Drawing.Color iconColour = AssetLoading.AssetLoader.styleManager.DarkTextColor();

			// Shield, house tint, village id and click handler are set only for player-linked
			// text; otherwise the tint stays the dark text colour and clicks do nothing.
			if (mapText.wpl != null)
			{
                AssetLoading.ShieldImage img = GameEngine.Instance.World.getWorldShieldOrBlank(mapText.wpl.userID, 140, 156);

                ImageNorm = img;

				int faction = GameEngine.Instance.World.getHouse(mapText.wpl.factionID);

				iconColour = WorldMap.getVillageColor(faction);

				Data = mapText.wpl.capitalVillage; //Use an int so we don't have to connect it to the map text


				setClickDelegate(clickedOn);
			}

			Size = InterfaceMgr.minButtonSize;
			tint = iconColour;
			backgroundColor = ColorTransforms.SysDrawToUnityColor(ARGBColors.White);

			name = mapText.text;

			if (ShowText)
			{
                addLabel(name, false, 50);
			}
		}

		public void SetPosition(PointF targetPosition)
		{
			touched = true;

			// Subtracting half the size centres the icon: a 60x60 button at (300, 200) is
			// positioned at (270, 170).
			Position = new Point((int)targetPosition.X - Width / 2, (int)targetPosition.Y - Height / 2); //center on where we want it, account for size

			Visible = true;
		}

		public void updatePosition(PointF targetPosition)
		{
			touched = true;

			PointF adjustedTargetPosition = targetPosition;

			SizeF anchor = new SizeF(0f,0f);

			// With anchor at zero this is a plain bounds test against the Unity screen, and points
			// exactly on an edge count as on screen.
			offscreen = targetPosition.X < anchor.Width || targetPosition.Y < anchor.Height || targetPosition.X > UnityEngine.Screen.width - anchor.Width || targetPosition.Y > UnityEngine.Screen.height - anchor.Height;

			Position = new Point((int)targetPosition.X - Width / 2, (int)targetPosition.Y - Height / 2); //center on where we want it, account for size

			Visible = !offscreen;
		}

		public override void draw(Point parentLocation)
		{
			#region setting location

			// Without a clip rect, the group starts one button height above the icon and is two
			// heights tall: the crown uses the upper half and the button the lower.
			if (!ClipRect.IsEmpty)
			{
				UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0, 0, Size.Width, Size.Height));
			}
			else
			{
				UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(Position.X + parentLocation.X, Position.Y + parentLocation.Y - Size.Height, Size.Width, Size.Height * 2));
			}

			#endregion

			#region drawing button

			try
			{
				UnityEngine.Rect baseRect = new UnityEngine.Rect(0, Size.Height, Size.Width, Size.Height);

				if (MouseDownFlag)
				{
					UnityEngine.GUI.color = backgroundColor;
				}
				else
				{
					UnityEngine.GUI.color = textColor;
				}

				UnityEngine.GUI.DrawTextureWithTexCoords(baseRect, buttonBase.UnityTexture2D, buttonBase.uvArea);

				UnityEngine.Rect mainPhotoRect = new UnityEngine.Rect(0, Size.Height, Size.Width, Size.Height);

				// Centres the shrunken image: for a 100x100 button with ratio 0.6, the rect moves
				// from (0, 100) to (20, 120), takes the offset, then becomes 60x60.
				mainPhotoRect.x += mainPhotoRect.width * (1f - iconRatio) / 2f;
				mainPhotoRect.y += mainPhotoRect.height * ((1f - iconRatio) / 2f);

				mainPhotoRect.x += iconOffset.X;
				mainPhotoRect.y += iconOffset.Y;

				mainPhotoRect.width *= iconRatio;
				mainPhotoRect.height *= iconRatio;

				if (!MouseDownFlag)
				{
					UnityEngine.GUI.color = textColor;
				}
				else
				{
					UnityEngine.GUI.color = backgroundColor;
				}
				UnityEngine.GUI.DrawTextureWithTexCoords(mainPhotoRect, ImageNorm.UnityTexture2D, ImageNorm.uvArea);

				UnityEngine.Rect crownRect = mainPhotoRect;

				// Lifts the crown so its lower edge overlaps the image top by 10 UI-scaled pixels;
				// for a 60-high image at scale 1 it moves up 50.
				crownRect.y -= crownRect.height - 10 * InterfaceMgr.UIScale;

				UnityEngine.GUI.color = AssetLoading.AssetLoader.styleManager.DarkTextColor().SysDrawToUnityColor();
				UnityEngine.GUI.DrawTextureWithTexCoords(crownRect, crown.UnityTexture2D, crown.uvArea);

				// Redrawing 2 UI-scaled pixels higher in the light colour leaves the dark copy
				// showing underneath as a shadow.
				crownRect.y -= 2 * InterfaceMgr.UIScale;

				UnityEngine.GUI.color = AssetLoading.AssetLoader.styleManager.LightTextColor().SysDrawToUnityColor();
				UnityEngine.GUI.DrawTextureWithTexCoords(crownRect, crown.UnityTexture2D, crown.uvArea);
			}
			catch (Exception e)
			{
				UniversalDebugLog.Log("Small button drawing error " + e.Message + " " + e.StackTrace);
			}

			#endregion

			// EndGroup sits outside the try, so the group is closed even when drawing throws.
			UnityEngine.GUI.EndGroup();
		}

		private void clickedOn()
		{
			if (Data > 0)
			{
                GameEngine.Instance.World.zoomToVillage((int)Data);
			}
		}
	}
}
