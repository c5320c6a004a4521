/*
 * A resource button: a round touch button that shows a resource icon with a short label taken from
 * a per-resource tracker. ShowResources pulls fresh tracker data into the label, the flashing
 * state and the highlight. ShowRequirement instead compares the tracked value against a needed
 * amount and colors the base. While the button is flashing, each frame update shows a highlight
 * ring and spins it. A tap toggles an info popover built for the resource, unless popovers are
 * disabled globally or for this instance.
 */
using System;
using UnityEngine;
using KingdomsUnity.UnityHelpers;
using System.Drawing;
using Kingdoms;
using AssetLoading;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.GameWorld;
using KingdomsUnity.Interface.TouchUIComponents.Popovers;

namespace Kingdoms
{
	public class TouchResourceCircle : TouchSmallButton, IResourceDisplay
	{
		private GameResource m_resource;
		private CSDImage blob;
		private ResourceTracker m_resourceTracker;
		private Popover m_popover;

		/// <summary>
		/// Static switch that stops every resource circle from opening popovers. infoPopupEnabled
		/// below does the same for one instance only.
		/// </summary>
		public static bool AllInfoPopupsDisabled = false;

		public bool infoPopupEnabled = true;

		public TouchResourceCircle(GameResource resource)
		{
			m_resource = resource;
			BaseImage img = GFXLibrary.GameResourceImage(resource);

			iconRatio = 0.5f;
			iconOffset = new Point(0, -InterfaceMgr.border - InterfaceMgr.border);
			labelOffset = InterfaceMgr.border * 3;
			buttonBase = GFXLibrary.TouchResourceCircle;
			ImageNorm = img;
			Size = InterfaceMgr.minButtonSize;
			SetColor(AssetLoader.styleManager.DarkTextColor());
			this.tint = AssetLoader.styleManager.DarkTextColor();
			
			this.textColor = ColorTransforms.SysDrawToUnityColor(AssetLoader.styleManager.LightTextColor());
			this.backgroundColor = ColorTransforms.SysDrawToUnityColor(tint);

			// Highlight ring laid over the button. It starts hidden at a random angle and is only
			// shown and spun while Flashing is true.
			blob = new CSDImage();
			blob.Image = GFXLibrary.ButtonBaseCircleHighlight;
			blob.Size = InterfaceMgr.minButtonSize;
			blob.Colorise = AssetLoader.styleManager.LightTextColor();
			addControl(blob);
			blob.Position = new Point(0, 0);
			// Rotation pivots on the button centre. This relies on Size having been set to
			// minButtonSize above.
			blob.RotateCentre = new PointF(Width / 2, Height / 2);
			blob.Rotate = UnityEngine.Random.Range(0f, 360f);
			blob.Visible = false;

			m_resourceTracker = ResourceTracker.Create(resource);

			ShowResources();
			this.setClickDelegate(new CSD_ClickDelegate(this.showPopover));
		}

		/// <summary>
		/// Changing the resource swaps the icon and starts a new tracker. It sets dirty so draw
		/// fetches the new icon texture, then refreshes the label and state at once.
		/// </summary>
		public GameResource Resource
		{
			get => m_resource;
			set {
				m_resource = value;
				BaseImage img = GFXLibrary.GameResourceImage(m_resource);
				ImageNorm = img;
				m_resourceTracker = ResourceTracker.Create(m_resource);
				dirty = true;

				this.ShowResources();
			}
		}
		
		/// <summary>
		/// Updates the tracker first, so the label, the flashing pip and the highlight all come
		/// from one fresh reading.
		/// </summary>
		public void ShowResources()
		{
			m_resourceTracker.Update();
			
			ImageNorm = GFXLibrary.GameResourceImage(m_resource);

			Size = InterfaceMgr.minButtonSize;

			addLabel(m_resourceTracker.GetString());
			
			Flashing = m_resourceTracker.GetFlashing();
			Highlighted = m_resourceTracker.GetFull();
		}

		/// <summary>
		/// TIME amounts are cast to int and shown as a build duration; other resources use the
		/// short quantity format. The base turns to the cancel color when the tracked value is
		/// below the amount, for example 40 held against 50 needed.
		/// </summary>
		public void ShowRequirement(double amount)
		{
			m_resourceTracker.Update();
			if(m_resource== GameResource.TIME){
				addLabel(VillageMap.createBuildTimeString((int)amount));
			}else{
				addLabel(VillageMap.createShortQuantityString(amount));
			}

			if (m_resourceTracker.GetValue() < amount) {
				SetColor(AssetLoader.styleManager.ButtonCancelColor());

			} else {
				SetColor(AssetLoader.styleManager.DarkTextColor());
			}
		}

		public void ShowCustom(string label)
		{
			addLabel(label);
		}

		public void ShowCustom(string label, System.Drawing.Color color)
		{
			addLabel(label);
			SetColor(color);
		}

		public double GetTrackerValue()
		{
			return m_resourceTracker.GetValue();
		}

		/// <summary>
		/// Flashing adds 360 × deltaTime degrees per frame, so the ring turns once per second
		/// however fast the frame rate is.
		/// </summary>
		public override void unityOverridableUpdate(Point parentLocation)
		{
			base.unityOverridableUpdate(parentLocation);
			if (Flashing)
			{
				blob.Visible = true;
				blob.Rotate += UnityEngine.Time.deltaTime * 360;
			}
			else
			{
				if (blob != null)
				{
					blob.Visible = false;
				}
			}
		}

		/// <summary>
		/// Acts as a toggle. If any popover is already open it is closed and no new one opens. If
		/// the factory returns no layout for the resource, nothing happens.
		/// </summary>
		private void showPopover()
		{
			if (AllInfoPopupsDisabled) return;
			if (!infoPopupEnabled) return;

			if (InterfaceMgr.Instance.getTouchOverlay().IsPopOverOpen())
			{
				InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			}
			else
			{
				CSDControl layout = PopoverLayoutFactory.GetPopoverLayout(m_resource);

				if (layout != null)
				{
					m_popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(DrawRectangle, true);
					m_popover.AttachLayout(layout);
				}
			}
		}
	}
}
