using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
	/// <summary>
	/// Something that shows game resources and can be told to read them again.
	/// </summary>
	public interface IResourceDisplay
	{
		void ShowResources();
	}

	/// <summary>
	/// A row of resource circles on a dark strip: the player's current amounts, or, built from
	/// requirements, the amounts needed (in red where the player has less).
	/// </summary>
	public class TouchResourceDisplay : CSDImage, IResourceDisplay
	{
		private List<TouchResourceCircle> circles = new List<TouchResourceCircle>();
		private Dictionary<GameResource, double> requirements;

		public TouchResourceDisplay(GameResource resource) : this(new GameResource[] { resource })
		{
		}

		public TouchResourceDisplay(GameResource[] resources)
		{
			Image = (UnityImage)AssetLoader.styleManager.DarkTint();
			foreach (GameResource resource in resources)
			{
				TouchResourceCircle circle = new TouchResourceCircle(resource);
				circle.Position = new Point(InterfaceMgr.padding + circles.Count * (circle.Width + InterfaceMgr.padding), InterfaceMgr.border);
				addControl(circle);
				circles.Add(circle);
			}
			Size = new Size(CirclesWidth(), InterfaceMgr.minButtonSize.Height + InterfaceMgr.border * 2);
		}

		private int CirclesWidth()
		{
			return InterfaceMgr.padding + circles.Count * (InterfaceMgr.minButtonSize.Width + InterfaceMgr.padding);
		}

		public TouchResourceDisplay(Dictionary<GameResource, double> requirements) : this(new List<GameResource>(requirements.Keys).ToArray())
		{
			this.requirements = requirements;
			ShowResources();
		}

		/// <summary>
		/// Reads the amounts again, and sets the strip back to the width of its circles.
		/// </summary>
		public void ShowResources()
		{
			Width = CirclesWidth();
			foreach (TouchResourceCircle circle in circles)
			{
				if (requirements != null)
				{
					circle.ShowRequirement(requirements[circle.Resource]);
				}
				else
				{
					circle.ShowResources();
				}
			}
		}

		/// <summary>
		/// The strip runs on past the right edge of the screen, for rows docked at that edge.
		/// </summary>
		public void ExtendOffScreen()
		{
			Width += UnityEngine.Screen.width;
		}

		/// <summary>
		/// The resources named flash for the tutorial; the others fade.
		/// </summary>
		public void TutorialHighlight(GameResource[] resources)
		{
			List<GameResource> highlighted = new List<GameResource>(resources);
			foreach (TouchResourceCircle circle in circles)
			{
				bool on = highlighted.Contains(circle.Resource);
				circle.Flashing = on;
				circle.Alpha = on ? 1f : 0.5f;
			}
		}

		public void ClearTutorialHighlight()
		{
			foreach (TouchResourceCircle circle in circles)
			{
				circle.Alpha = 1f;
			}
			ShowResources();
		}

		/// <summary>
		/// Where the resource's circle is on screen (empty when it isn't shown).
		/// </summary>
		public Rectangle GetRectangleOfResource(GameResource resource)
		{
			foreach (TouchResourceCircle circle in circles)
			{
				if (circle.Resource == resource)
				{
					return circle.DrawRectangle;
				}
			}
			return Rectangle.Empty;
		}

		/// <summary>
		/// Taps on the circles go to the given handler instead of opening the resource's info.
		/// </summary>
		public void OverrideClickDelegate(CSDControl.CSD_ClickDelegate clickDelegate)
		{
			foreach (TouchResourceCircle circle in circles)
			{
				circle.setClickDelegate(clickDelegate);
			}
		}
	}
}
