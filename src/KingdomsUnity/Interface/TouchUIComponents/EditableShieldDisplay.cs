/*
 * Provides an interactive shield editor panel. LoadPlayerShield copies the player's current shield
 * into working fields, and RefreshShield renders each layer (base, field, ordinary, subordinary,
 * then each charge) into a full-size RuntimeImage inside a square container. The user can then
 * recolour layers, swap layer types, and add, delete, reorder, move, rotate, scale, mirror and
 * centre charges. Most editing handlers first push a snapshot onto a stack so OnUndo can restore
 * it, then re-render only the affected layer's texture. LoadPlayerShield must run before any
 * editing call, because it creates the container and the working charge list that the other
 * methods use. SaveShield serialises the working state into a remote XML-RPC request and, on
 * success, writes it back to the player's shield.
 */
using UnityEngine;
using System.Collections.Generic;
using Stronghold.AuthClient;
using Stronghold.ShieldClient;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using CSD_ClickDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate;
using CSD_MouseDownDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_MouseDownDelegate;
using System;
using System.Globalization;
using Debug = UnityEngine.Debug;
using AssetLoading;
using CommonTypes;
using KingdomsUnity.ShieldClient;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	public class EditableShieldDisplay:CSDImage
	{
		/// <summary>
		/// Layers being edited. The four single layers are taken by reference from the player
		/// shield in LoadPlayerShield, while m_cCharges holds newly built Charge objects. All of
		/// them are passed to UpdateBISON only after a successful save.
		/// </summary>
		private ShieldElement m_cBaseElement;
		private Field m_cField;
		private Ordinary m_cOrdinary;
		private Subordinary m_cSubordinary;
		/// <summary>
		/// List order is charge layer order: each thumbnail's Data holds its index in this list,
		/// and ChangeChargeLayer keeps this order in step with the images in the container.
		/// </summary>
		private List<Charge> m_cCharges;
		
		/// <summary>
		/// Square container, m_ShieldSize on each side and centred in this panel. It holds every
		/// layer image plus the drag overlay, and LoadPlayerShield replaces it.
		/// </summary>
		private CSDArea m_ElementContainer;

		/// <summary>
		/// Each layer keeps its last rendered texture and the RuntimeImage that shows it. Editors
		/// swap the texture through SetTexture instead of building a new image, so the image keeps
		/// its place in the container.
		/// </summary>
		private Texture2D m_baseTexture;
		private RuntimeImage m_baseImage;
		private Texture2D m_fieldTexture;
		private RuntimeImage m_fieldImage;
		private Texture2D m_ordinaryTexture;
		private RuntimeImage m_ordinaryImage;
		private Texture2D m_subordinaryTexture;
		private RuntimeImage m_subordinaryImage;
		/// <summary>
		/// Keyed by the Charge instance itself, so a charge must leave both maps when it leaves
		/// m_cCharges. Adding the same instance twice throws.
		/// </summary>
		private Dictionary<Charge, Texture2D> m_chargeTextures = new Dictionary<Charge, Texture2D>();
		private Dictionary<Charge, RuntimeImage> m_chargeImages = new Dictionary<Charge, RuntimeImage>();
		
		/// <summary>
		/// Swatch grid for the selected element: one swatch per editable colour slot, three per
		/// row.
		/// </summary>
		CSDImage m_ColourButtonContainer = new CSDImage();
		/// <summary>
		/// Palette chooser that opens when a swatch is tapped; it holds 16 colours per page in a
		/// 4x4 grid.
		/// </summary>
		TouchPagedPanel m_ColourPicker = new TouchPagedPanel();
		TouchSmallButton m_decreaseChargeLayerBtn;
		TouchSmallButton m_increaseChargeLayerBtn;
		TouchSmallButton m_DeleteChargeButton;
		TouchSmallButton m_clearShieldBtn;
		TouchSmallButton m_nudgeLeftBtn;
		TouchSmallButton m_nudgeRightBtn;
		TouchSmallButton m_nudgeUpBtn;
		TouchSmallButton m_nudgeDownBtn;
		TouchSmallButton m_flipBtn;
		TouchSmallButton m_undoBtn;
		TouchSmallButton m_centerBtn;
		TouchSmallButton m_rotateLeftBtn;
		TouchSmallButton m_rotateRightBtn;
		TouchSmallButton m_scaleDownBtn;
		TouchSmallButton m_scaleUpBtn;

		/// <summary>
		/// Element whose colour swatches are shown; OnColourSelected switches on its Category to
		/// decide which layer to recolour.
		/// </summary>
		ShieldElement m_SelectedElement;
		/// <summary>
		/// Target of the move, rotate, scale, flip, centre, delete and layer handlers. It is null
		/// when no charge is chosen, and the transform handlers then return at once.
		/// </summary>
		Charge m_SelectedCharge = null;
		TouchShieldThumbnail m_SelectedChargeThumbnail = null;
		CSDImage m_ChargeThumbnailContainer = new CSDImage();
		CSDImage m_ChargeControlContainer = new CSDImage();

		/// <summary>
		/// Swatch that opened the palette. Its Data is the colour slot that OnColourSelected
		/// writes, and it is null while the palette is closed.
		/// </summary>
		private TouchSmallButton m_ColourToBeChanged;
		private CSDDragPanel m_ChargeEditOverlay = new CSDDragPanel();
		/// <summary>
		/// Only MOVE has drag behaviour. SetSelectedElement resets the mode to MOVE whenever an
		/// editable charge is chosen.
		/// </summary>
		private ChargeEditMode m_CurrentEditMode = ChargeEditMode.MOVE;

		System.Drawing.Point m_DragStartVector = System.Drawing.Point.Empty;
		/// <summary>
		/// m_DragAnchor is the screen point where a drag began, with Y flipped to count from the
		/// top. m_DragRelativePoition is the pointer's current offset from that point in screen
		/// pixels; it is shown live while dragging and converted to shield units on release.
		/// </summary>
		System.Drawing.Point m_DragAnchor = System.Drawing.Point.Empty;
		System.Drawing.Point m_DragRelativePoition = System.Drawing.Point.Empty;
		bool m_IsDragging = false;

		/// <summary>
		/// Swatch pitch: three quarters of the minimum button width.
		/// </summary>
		int m_colorBtnSize = (int)(InterfaceMgr.minButtonSize.Width * 0.75f);
		/// <summary>
		/// Side of the rendered square shield in pixels. LoadPlayerShield replaces the starting
		/// value with half the panel height.
		/// </summary>
		int m_ShieldSize = 512;

		/// <summary>
		/// Counts re-renders. Once it passes 5, unityOverridableUpdate unloads unused assets and
		/// runs a garbage collection so replaced textures are released, then resets it to 0.
		/// </summary>
		int m_rerenderActions = 0;
		
		/// <summary>
		/// Builds the controls that persist across reloads: the swatch grid, the paged colour
		/// picker, the thumbnail strip, the layer arrows and the delete button. Controls that
		/// depend on the shield size are built later, in RefreshShield.
		/// </summary>
		public EditableShieldDisplay ()
		{
			image = AssetLoader.styleManager.WhiteTint();

			m_ColourButtonContainer.Visible = false;
			m_ColourButtonContainer.Image = null;
			m_ColourButtonContainer.Position = new System.Drawing.Point(InterfaceMgr.border, InterfaceMgr.border);
			// Three swatches per side plus a border on each edge, for a 3x3 grid.
			m_ColourButtonContainer.Size = new System.Drawing.Size(m_colorBtnSize * 3 + InterfaceMgr.border * 2, m_colorBtnSize * 3 + InterfaceMgr.border * 2);
			addControl(m_ColourButtonContainer);


			// Four minimum-size buttons per side plus five borders: one before each column or row
			// and one after the last.
			m_ColourPicker.Size = new System.Drawing.Size(InterfaceMgr.minButtonSize.Width * 4, InterfaceMgr.minButtonSize.Height * 4) + new System.Drawing.Size(InterfaceMgr.border * 5, InterfaceMgr.border * 5);
			int counter = 0;
			// Lays out the colours 16 per page, 4 per row. Example: colour 21 lands on page 1,
			// slot 5, which is row 1, column 1.
			for (int i = 0; i < ShieldPalette.colours.Length; i++)
			{
				int itemForPageIdx = counter % 16;
				int pageid = (int)Mathf.Floor(counter / 16f);
				int lineId = (int)Mathf.Floor(itemForPageIdx / 4f);
				TouchSmallButton tempBtn = new TouchSmallButton(GFXLibrary.TouchFilledCircle,OnColourSelected);
				tempBtn.SetIconOnly();
				tempBtn.SetFlatIconColors(ShieldPalette.colours[i], AssetLoader.styleManager.ButtonNormalColor());
				tempBtn.Position = new System.Drawing.Point(InterfaceMgr.border, InterfaceMgr.border) + new System.Drawing.Size((InterfaceMgr.minButtonSize.Width + InterfaceMgr.border) * (itemForPageIdx % 4), (InterfaceMgr.minButtonSize.Height + InterfaceMgr.border) * lineId);
				// The palette index travels in Data, so OnColourSelected can read it back from the
				// clicked control.
				tempBtn.Data = i;
				m_ColourPicker.AddItem(tempBtn, pageid);
				counter++;
			}

			m_ColourPicker.Position = new System.Drawing.Point(InterfaceMgr.padding, InterfaceMgr.padding);
			m_ColourPicker.Visible = false;
			addControl(m_ColourPicker);

			// The strip starts zero wide. Each thumbnail added pushes Width out to its own right
			// edge, so the next one sits beside it.
			m_ChargeThumbnailContainer.Size = new System.Drawing.Size(0, InterfaceMgr.minButtonSize.Height);
			m_ChargeThumbnailContainer.Visible = false;
			addControl(m_ChargeThumbnailContainer);

			// The layer arrows start with empty delegates. Real ones are set when a charge is
			// chosen, because the target index depends on that charge.
			m_decreaseChargeLayerBtn = new TouchSmallButton(GFXLibrary.TouchArrowLeft, delegate { });
			m_decreaseChargeLayerBtn.SetIconOnly();
			m_decreaseChargeLayerBtn.Visible = false;
			addControl(m_decreaseChargeLayerBtn);

			m_increaseChargeLayerBtn = new TouchSmallButton(GFXLibrary.TouchArrowRight, delegate { });
			m_increaseChargeLayerBtn.SetIconOnly();
			m_increaseChargeLayerBtn.Visible = false;
			addControl(m_increaseChargeLayerBtn);

			m_DeleteChargeButton = new TouchSmallButton(GFXLibrary.TouchDelete, DeleteCharge);
			m_DeleteChargeButton.SetIconOnly();
			m_DeleteChargeButton.SetColor(AssetLoader.styleManager.ButtonCancelColor());
			m_DeleteChargeButton.Position = new System.Drawing.Point(InterfaceMgr.minButtonSize.Width * (4), 0);
			m_DeleteChargeButton.Visible = false;
			addControl(m_DeleteChargeButton);

			// Undo history; LoadPlayerShield clears it.
			m_shieldStates = new Stack<ShieldData>();
		}

		public int ChargeCount
		{
			// Reports 0 before LoadPlayerShield has built the list.
			get { return m_cCharges == null ? 0 : m_cCharges.Count; }
		}


		/// <summary>
		/// Resets editing to the player's saved shield. Call it only after the panel has its final
		/// size, because the shield size and position come from Width and Height.
		/// </summary>
		public void LoadPlayerShield ()
		{
			// Snapshots from an earlier session refer to the old layers, so they are dropped.
			m_shieldStates.Clear();
			if (m_ElementContainer != null)
			{
				removeControl(m_ElementContainer);
			}
			// Example: a panel 800 high gives a 400-pixel shield whose top edge sits at Y 200,
			// horizontally centred.
			m_ShieldSize = Height/2;
			m_ElementContainer = new CSDArea();
			m_ElementContainer.Size = new System.Drawing.Size(m_ShieldSize, m_ShieldSize);
			m_ElementContainer.Position = new System.Drawing.Point(Width / 2 - m_ElementContainer.Width / 2, Height / 2 - m_ElementContainer.Height / 2);
			// Added at the back, so the editing buttons draw over the shield.
			addControlAtBack(m_ElementContainer);


			Shield playerShield = ShieldFactory.PlayerShield;
			m_cBaseElement = playerShield.CurrentBaseElement;
			m_cField = playerShield.CurrentField;
			m_cOrdinary = playerShield.CurrentOrdinary;
			m_cSubordinary = playerShield.CurrentSubordinary;
			// Charges are rebuilt as new objects with the same fields, so moving, scaling or
			// rotating them changes the working copy rather than the player shield's charge
			// objects.
			m_cCharges = new List<Charge>();
			foreach (Charge cCharge in playerShield.CurrentCharges)
			{
				Charge newCharge = new Charge(cCharge.id);
				newCharge.name = cCharge.name;
				newCharge.colours = cCharge.colours;
				newCharge.x = cCharge.x;
				newCharge.y = cCharge.y;
				newCharge.scale = cCharge.scale;
				newCharge.rotation = cCharge.rotation;
				newCharge.IsEditable = cCharge.IsEditable;
				newCharge.IsUnlocked = cCharge.IsUnlocked;
				m_cCharges.Add(newCharge);
			}
			m_SelectedElement = null;
			
			// The strip is emptied and returned to zero width before RefreshShield refills it;
			// otherwise the new thumbnails would be appended after the old ones.
			m_ChargeThumbnailContainer.clearControls();
			m_ChargeThumbnailContainer.Size = new System.Drawing.Size(0, InterfaceMgr.minButtonSize.Height);

			RefreshShield();
		}

		/// <summary>
		/// Re-renders every layer from the working state and rebuilds the container, the thumbnails
		/// and the charge control buttons. It calls clearControls on m_ElementContainer first, so
		/// LoadPlayerShield must already have created it.
		/// </summary>
		public void RefreshShield ()
		{
			m_ElementContainer.clearControls();

			m_baseTexture = m_cBaseElement.Render(m_ShieldSize, m_ShieldSize, true);
			m_baseImage = new RuntimeImage(m_baseTexture);

			m_fieldTexture = m_cField.Render(m_ShieldSize, m_ShieldSize);
			m_fieldImage = new RuntimeImage(m_fieldTexture);

			m_ordinaryTexture = m_cOrdinary.Render(m_ShieldSize, m_ShieldSize);
			m_ordinaryImage = new RuntimeImage(m_ordinaryTexture);

			m_subordinaryTexture = m_cSubordinary.Render(m_ShieldSize, m_ShieldSize);
			m_subordinaryImage = new RuntimeImage(m_subordinaryTexture);

			// Both maps are rebuilt from scratch, so they hold exactly the charges currently in
			// m_cCharges.
			m_chargeTextures.Clear();
			m_chargeImages.Clear();
			if (m_cCharges.Count > 0)
			{
				for (int i = 0; i < m_cCharges.Count; i++)
				{
					var chargeTex = m_cCharges[i].Render(m_ShieldSize, m_ShieldSize);
					var chargeImg = new RuntimeImage(chargeTex);
					m_chargeTextures.Add(m_cCharges[i], chargeTex);
					m_chargeImages.Add(m_cCharges[i], chargeImg);
					// Each thumbnail goes at the strip's current right edge and carries its list
					// index in Data, which OnChargeSelected uses to find the charge.
					TouchShieldThumbnail tempThumbnail = new TouchShieldThumbnail(m_cCharges[i], categories.charge, m_cCharges[i].id);
					tempThumbnail.Position = new System.Drawing.Point(m_ChargeThumbnailContainer.Width, 0);
					tempThumbnail.SetColor(AssetLoader.styleManager.DarkTextColor());
					m_ChargeThumbnailContainer.addControl(tempThumbnail);
					tempThumbnail.setClickDelegate(OnChargeSelected);
					m_ChargeThumbnailContainer.Width = tempThumbnail.Rectangle.Right;
					tempThumbnail.Data = i;
				}
				m_ChargeThumbnailContainer.Position = new System.Drawing.Point(0, Height - InterfaceMgr.minButtonSize.Height);
				m_ChargeThumbnailContainer.Visible = true;
			}
			else
			{
				m_ChargeThumbnailContainer.Visible = false;
			}

			// Every texture is rendered at full shield size, so each image sits at the container
			// origin. The images are added in the order base, field, ordinary, subordinary, then
			// charges.
			m_baseImage.Position = System.Drawing.Point.Empty;
			m_ElementContainer.addControl(m_baseImage, -1);
			m_fieldImage.Position = System.Drawing.Point.Empty;
			m_ElementContainer.addControl(m_fieldImage, -1);
			m_ordinaryImage.Position = System.Drawing.Point.Empty;
			m_ElementContainer.addControl(m_ordinaryImage, -1);
			m_subordinaryImage.Position = System.Drawing.Point.Empty;
			m_ElementContainer.addControl(m_subordinaryImage, -1);
			if (m_cCharges.Count > 0)
			{
				foreach(KeyValuePair<Charge,RuntimeImage> chargeImg in m_chargeImages)
					{
					chargeImg.Value.Position = System.Drawing.Point.Empty;
					m_ElementContainer.addControl(chargeImg.Value, -1);
				 }
			}

			// The control container is cleared and refilled on each refresh. It is as wide as the
			// shield plus one button on each side, centred horizontally, and sits one button
			// height above the shield's top edge.
			m_ChargeControlContainer.clearControls();
			m_ChargeControlContainer.Size = new System.Drawing.Size(m_ShieldSize + InterfaceMgr.minButtonSize.Width * 2, InterfaceMgr.minButtonSize.Height * 5);
			m_ChargeControlContainer.Visible = false;
			m_ChargeControlContainer.Position = new System.Drawing.Point(Width / 2 - m_ChargeControlContainer.Width / 2, Height / 2 - m_ShieldSize / 2 - InterfaceMgr.minButtonSize.Height);
			addControl(m_ChargeControlContainer);

			// Clear and undo sit in the panel's top-right corner, with undo to the left of clear.
			// Undo starts disabled and is enabled by saveShieldState.
			m_clearShieldBtn = new TouchSmallButton(GFXLibrary.TouchEraser, ClearShield);
			m_clearShieldBtn.Position = new System.Drawing.Point(Width - m_clearShieldBtn.Width, 0);
			m_clearShieldBtn.SetIconOnly();
			m_clearShieldBtn.SetColor(AssetLoader.styleManager.ButtonCancelColor());
			addControl(m_clearShieldBtn);

			m_undoBtn = new TouchSmallButton(GFXLibrary.TouchUndo, OnUndo);
			m_undoBtn.Position = new System.Drawing.Point(m_clearShieldBtn.Rectangle.Left - m_undoBtn.Width, 0);
			m_undoBtn.SetIconOnly();
			m_undoBtn.Enabled = false;
			addControl(m_undoBtn);

			// Each nudge moves the selected charge by 2 units along x or y. The four arrows are
			// shrunk to 75% and laid in one row, starting two button widths left of the
			// container's centre.
			m_nudgeLeftBtn = new TouchSmallButton(GFXLibrary.TouchArrowLeft, delegate() { OnNudge(new UnityEngine.Vector2(-2, 0)); });
			m_nudgeLeftBtn.Size = new System.Drawing.Size((int)(m_nudgeLeftBtn.Width * 0.75f), (int)(m_nudgeLeftBtn.Height * 0.75f));
			m_nudgeLeftBtn.RefreshSize();
			m_nudgeLeftBtn.SetIconOnly();
			m_nudgeLeftBtn.SetIconRatio(0.6f);
			m_nudgeLeftBtn.Position = new System.Drawing.Point(m_ChargeControlContainer.Width / 2 - m_nudgeLeftBtn.Width * 2,m_nudgeLeftBtn.Height/4);
			m_ChargeControlContainer.addControl(m_nudgeLeftBtn);

			m_nudgeUpBtn = new TouchSmallButton(GFXLibrary.TouchArrowUp, delegate() { OnNudge(new UnityEngine.Vector2(0, -2)); });
			m_nudgeUpBtn.Size = new System.Drawing.Size((int)(m_nudgeUpBtn.Width * 0.75f), (int)(m_nudgeUpBtn.Height * 0.75f));
			m_nudgeUpBtn.RefreshSize();
			m_nudgeUpBtn.SetIconOnly();
			m_nudgeUpBtn.SetIconRatio(0.6f);
			m_nudgeUpBtn.Position = new System.Drawing.Point(m_nudgeLeftBtn.Rectangle.Right,m_nudgeUpBtn.Height/4);
			m_ChargeControlContainer.addControl(m_nudgeUpBtn);

			m_nudgeDownBtn = new TouchSmallButton(GFXLibrary.TouchArrowDown, delegate() { OnNudge(new UnityEngine.Vector2(0, 2)); });
			m_nudgeDownBtn.Size = new System.Drawing.Size((int)(m_nudgeDownBtn.Width * 0.75f), (int)(m_nudgeDownBtn.Height * 0.75f));
			m_nudgeDownBtn.RefreshSize();
			m_nudgeDownBtn.SetIconOnly();
			m_nudgeDownBtn.SetIconRatio(0.6f);
			m_nudgeDownBtn.Position = new System.Drawing.Point(m_nudgeUpBtn.Rectangle.Right,m_nudgeDownBtn.Height/4);
			m_ChargeControlContainer.addControl(m_nudgeDownBtn);

			m_nudgeRightBtn = new TouchSmallButton(GFXLibrary.TouchArrowRight, delegate() { OnNudge(new UnityEngine.Vector2(2, 0)); });
			m_nudgeRightBtn.Size = new System.Drawing.Size((int)(m_nudgeRightBtn.Width * 0.75f), (int)(m_nudgeRightBtn.Height * 0.75f));
			m_nudgeRightBtn.RefreshSize();
			m_nudgeRightBtn.SetIconOnly();
			m_nudgeRightBtn.SetIconRatio(0.6f);
			m_nudgeRightBtn.Position = new System.Drawing.Point(m_nudgeDownBtn.Rectangle.Right,m_nudgeRightBtn.Height/4);
			m_ChargeControlContainer.addControl(m_nudgeRightBtn);

			// Rotate and scale buttons form the left column, starting one button height down. The
			// left-rotate button reuses the same circular arrow icon, mirrored.
			m_rotateRightBtn = new TouchSmallButton(GFXLibrary.TouchCircleArrow, OnRotateRight);
			m_rotateRightBtn.Size = new System.Drawing.Size((int)(m_rotateRightBtn.Width * 0.85f), (int)(m_rotateRightBtn.Height * 0.85f));
			m_rotateRightBtn.RefreshSize();
			m_rotateRightBtn.SetIconOnly();
			m_rotateRightBtn.SetIconRatio(0.7f);
			m_rotateRightBtn.Position = new System.Drawing.Point(0, InterfaceMgr.minButtonSize.Height);
			m_ChargeControlContainer.addControl(m_rotateRightBtn);

			m_rotateLeftBtn = new TouchSmallButton(GFXLibrary.TouchCircleArrow, OnRotateLeft);
			m_rotateLeftBtn.Size = new System.Drawing.Size((int)(m_rotateLeftBtn.Width * 0.85f), (int)(m_rotateLeftBtn.Height * 0.85f));
			m_rotateLeftBtn.RefreshSize();
			m_rotateLeftBtn.SetIconOnly();
			m_rotateLeftBtn.SetIconRatio(0.7f);
			m_rotateLeftBtn.Position = new System.Drawing.Point(0, m_rotateRightBtn.Rectangle.Bottom);
			m_rotateLeftBtn.FlipIcon = true; ;
			m_ChargeControlContainer.addControl(m_rotateLeftBtn);

			m_scaleUpBtn = new TouchSmallButton(GFXLibrary.TouchPlus, OnScaleUp);
			m_scaleUpBtn.Size = new System.Drawing.Size((int)(m_scaleUpBtn.Width * 0.85f), (int)(m_scaleUpBtn.Height * 0.85f));
			m_scaleUpBtn.RefreshSize();
			m_scaleUpBtn.SetIconOnly();
			m_scaleUpBtn.SetIconRatio(0.7f);
			m_scaleUpBtn.Position = new System.Drawing.Point(0, m_rotateLeftBtn.Rectangle.Bottom);
			m_ChargeControlContainer.addControl(m_scaleUpBtn);

			m_scaleDownBtn = new TouchSmallButton(GFXLibrary.TouchMinus, OnScaleDown);
			m_scaleDownBtn.Size = new System.Drawing.Size((int)(m_scaleDownBtn.Width * 0.85f), (int)(m_scaleDownBtn.Height * 0.85f));
			m_scaleDownBtn.RefreshSize();
			m_scaleDownBtn.SetIconOnly();
			m_scaleDownBtn.SetIconRatio(0.7f);
			m_scaleDownBtn.Position = new System.Drawing.Point(0, m_scaleUpBtn.Rectangle.Bottom);
			m_ChargeControlContainer.addControl(m_scaleDownBtn);

			// Flip and centre form the right column, aligned with the rotate column.
			m_flipBtn = new TouchSmallButton(GFXLibrary.TouchShield_MirrorCharge, OnFlip);
			m_flipBtn.Size = new System.Drawing.Size((int)(m_flipBtn.Width * 0.85f), (int)(m_flipBtn.Height * 0.85f));
			m_flipBtn.RefreshSize();
			m_flipBtn.SetIconOnly();
			m_flipBtn.SetIconRatio(0.7f);
			m_flipBtn.Position = new System.Drawing.Point(m_ChargeControlContainer.Width - InterfaceMgr.minButtonSize.Width, InterfaceMgr.minButtonSize.Height);
			m_ChargeControlContainer.addControl(m_flipBtn);

			m_centerBtn = new TouchSmallButton(GFXLibrary.TouchShield_CenterCharge, () =>
			{
				if (m_SelectedCharge == null)
					return;
				saveShieldState();
				// Centre rule: x = 400 * (0.5 - |scale|) and y = 444 * (0.5 - |scale|). Example:
				// scale 0.25 gives x 100 and y 111, while scale 0.5 gives 0, 0. Taking the
				// absolute value gives a mirrored charge (negative scale) the same position.
				m_SelectedCharge.x = (int)(400 * (0.5 - Mathf.Abs(m_SelectedCharge.scale)));
				m_SelectedCharge.y = (int)(444 * (0.5 - Mathf.Abs(m_SelectedCharge.scale)));
				m_chargeTextures[m_SelectedCharge] = m_SelectedCharge.Render(m_ShieldSize, m_ShieldSize);
				m_chargeImages[m_SelectedCharge].SetTexture(m_chargeTextures[m_SelectedCharge]);
			});
			m_centerBtn.Size = new System.Drawing.Size((int)(m_centerBtn.Width * 0.85f), (int)(m_centerBtn.Height * 0.85f));
			m_centerBtn.RefreshSize();
			m_centerBtn.SetIconOnly();
			m_centerBtn.SetIconRatio(0.7f);
			m_centerBtn.Position = new System.Drawing.Point(m_ChargeControlContainer.Width - InterfaceMgr.minButtonSize.Width, m_flipBtn.Rectangle.Bottom);
			m_ChargeControlContainer.addControl(m_centerBtn);

			// The drag overlay covers the whole shield, so pressing anywhere on it goes to
			// OnStartDrag and OnEndDrag.
			m_ChargeEditOverlay.Size = m_baseImage.Size;
			m_ChargeEditOverlay.Position = m_baseImage.Position;
			m_ChargeEditOverlay.setMouseDownDelegate(OnStartDrag,OnEndDrag);
			// Index 4 places the overlay right after the four single layers, so charge images sit
			// from index 5 up; ChangeChargeLayer relies on this when it reinserts an image at 5 +
			// layer.
			m_ElementContainer.addControl(m_ChargeEditOverlay, 4);
			invalidate();
		}


		/// <summary>
		/// Rebuilds the swatches for one element and shows or hides the charge controls. Each
		/// swatch's Data names the colour slot that OnColourSelected will write.
		/// </summary>
		public void SetSelectedElement (ShieldElement element)
		{
			m_ColourPicker.Visible = false;
			m_SelectedElement = element;
			m_ColourButtonContainer.clearControls();
			switch (element.Category)
			{
				// The field tab also owns the base colour. Swatch 0 edits the base element's first
				// colour, and field slot i gets Data i + 1, which OnColourSelected subtracts
				// again. Example: field slot 1 gets Data 2 and sits in column 2, row 0.
				case categories.field:
					TouchSmallButton btn1 = new TouchSmallButton(GFXLibrary.TouchFilledCircle, ShowColourPicker);
					btn1.SetFlatIconColors(ShieldPalette.colours[m_cBaseElement.colours[0]], AssetLoader.styleManager.ButtonNormalColor());
					btn1.SetIconOnly();
					btn1.Size = new System.Drawing.Size((int)(btn1.Width * 0.75f), (int)(btn1.Height * 0.75f));
					btn1.SetIconRatio(0.5f);
					btn1.Data = 0;
					btn1.Position = new System.Drawing.Point(InterfaceMgr.border, InterfaceMgr.border);
					m_ColourButtonContainer.addControl(btn1);
					if (element.colours != null)
					{
						for (int i = 0; i < element.colours.Length; i++)
						{
							TouchSmallButton tempBtn = new TouchSmallButton(GFXLibrary.TouchFilledCircle, ShowColourPicker);
							tempBtn.SetFlatIconColors(ShieldPalette.colours[element.colours[i]], AssetLoader.styleManager.ButtonNormalColor());
							tempBtn.SetIconOnly();
							tempBtn.Size = new System.Drawing.Size((int)(tempBtn.Width * 0.75f), (int)(tempBtn.Height * 0.75f));
							tempBtn.SetIconRatio(0.5f);
							tempBtn.Data = i + 1;
							tempBtn.Position = new System.Drawing.Point(m_colorBtnSize * (tempBtn.Data % 3) + InterfaceMgr.border, m_colorBtnSize * (tempBtn.Data / 3) + InterfaceMgr.border);
							m_ColourButtonContainer.addControl(tempBtn);
						}
					}
					m_ColourButtonContainer.Visible = true;
					break;
				default:
					// Non-charge elements and editable charges get swatches; a non-editable charge
					// gets none.
					if (element.Category != categories.charge || element.IsEditable)
					{
						int counter = 0;
						// ColorsTable is filled by InitialiseColorIndexer. Each entry gives one
						// swatch, and the entry's first value is both the colour slot shown and
						// the slot edited.
						element.InitialiseColorIndexer();
						if (element.colours != null)
						{
						
							foreach (var indexer in element.ColorsTable)
							{
								TouchSmallButton tempBtn = new TouchSmallButton(GFXLibrary.TouchFilledCircle, ShowColourPicker);
								tempBtn.SetFlatIconColors(ShieldPalette.colours[element.colours[indexer.Value[0]]], AssetLoader.styleManager.ButtonNormalColor());
								tempBtn.SetIconOnly();
								tempBtn.Size = new System.Drawing.Size((int)(tempBtn.Width * 0.75f), (int)(tempBtn.Height * 0.75f));
								tempBtn.SetIconRatio(0.5f);
								tempBtn.Data = indexer.Value[0];
								// Placement follows a running counter rather than the slot number,
								// so slots missing from the table leave no gaps in the grid.
								tempBtn.Position = new System.Drawing.Point(m_colorBtnSize * (counter % 3) + InterfaceMgr.border, m_colorBtnSize * (counter / 3) + InterfaceMgr.border);
								m_ColourButtonContainer.addControl(tempBtn);
								counter++;
							}
						}
						m_ColourButtonContainer.Visible = true;	
					}
					else
					{
						m_ColourButtonContainer.Visible = false;	
					}
					break;
			}
			// Only editable charges get the move, rotate and scale panel, and choosing one resets
			// dragging to MOVE.
			if (element.Category == categories.charge && element.IsEditable)
			{
				ShowChargeControls();
				m_CurrentEditMode = ChargeEditMode.MOVE;
			}
			else
			{
				HideChargeControls();
			}
			m_ColourButtonContainer.invalidate();
		}

		/// <summary>
		/// Runs when the user changes the layer tab. It clears the charge selection and its
		/// buttons, closes the palette, and shows the thumbnail strip only on the charge tab when
		/// at least one charge exists. It then selects that tab's element; on any other tab nothing
		/// is selected until a thumbnail is tapped.
		/// </summary>
		public void SwitchCategory (categories cat)
		{
			m_DeleteChargeButton.Visible = false;
			m_decreaseChargeLayerBtn.Visible = false;
			m_increaseChargeLayerBtn.Visible = false;
			if (m_SelectedChargeThumbnail != null)
			{
				m_SelectedChargeThumbnail.SetColor(AssetLoader.styleManager.DarkTextColor());
				m_SelectedChargeThumbnail = null;
			}
			m_SelectedCharge = null;
			m_ColourButtonContainer.Visible = false;
			// Removes the highlight from the swatch that opened the palette.
			if (m_ColourToBeChanged != null)
			{
				m_ColourToBeChanged.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			}
			m_ColourPicker.Visible = false;
			m_ChargeThumbnailContainer.Visible = cat == categories.charge && m_cCharges.Count > 0;
			m_ChargeControlContainer.Visible = false;
			switch (cat)
			{
				case categories.field:
					SetSelectedElement(m_cField);
					break;
				case categories.ordinary:
					SetSelectedElement(m_cOrdinary);
					break;
				case categories.subordinary:
					SetSelectedElement(m_cSubordinary);
					break;
				default:
					m_SelectedElement = null;
					break;
			}
		}

		/// <summary>
		/// Works as a toggle. Tapping the swatch already chosen closes the palette; tapping any
		/// other highlights it and opens the palette for its slot. It reads the tapped control from
		/// StaticClickedControl, so it only works as a swatch click handler.
		/// </summary>
		private void ShowColourPicker ()
		{
			if (m_ColourToBeChanged != null)
			{
				m_ColourToBeChanged.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			}
			if (CustomSelfDrawPanel.StaticClickedControl == m_ColourToBeChanged)
			{
				m_ColourPicker.Visible = false;
				m_ColourToBeChanged = null;
			}
			else
			{
				m_ColourToBeChanged = (TouchSmallButton)CustomSelfDrawPanel.StaticClickedControl;
				m_ColourToBeChanged.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
				m_ColourPicker.Visible = true;
			}
			// Rotate and scale buttons are hidden while the palette is open; OnColourSelected
			// shows them again.
			m_rotateLeftBtn.Visible = false;
			m_rotateRightBtn.Visible = false;
			m_scaleUpBtn.Visible = false;
			m_scaleDownBtn.Visible = false;
		}

		CSD_ClickDelegate onSaveDelegate;
		/// <summary>
		/// Serialises the working shield into an XML-RPC request and sends it. The reply goes to
		/// onSendShieldDataCallback, which runs onSave once. Only one pending callback is kept, so
		/// a second save issued before the first reply replaces it.
		/// </summary>
		public void SaveShield(CSD_ClickDelegate onSave = null)
		{
			onSaveDelegate = onSave;
			XmlRpcShieldProvider instance = XmlRpcShieldProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
			XmlRpcShieldRequest request = new XmlRpcShieldRequest();

			// The request carries the profile-site user and session GUIDs from RemoteServices.
			request.UserGUID = RemoteServices.Instance.UserGuidProfileSite;
			request.SessionGUID = RemoteServices.Instance.SessionGuidProfileSite;


			//Base Element
			request.BaseElementColor = m_cBaseElement.GetHexColors(';');
			//Field
			request.Field = m_cField.name;
			// Each single layer sends its name and its hex colours joined by ';'.
			request.FieldColors = m_cField.GetHexColors(';');
			request.Ordinary = m_cOrdinary.name;
			request.OrdinaryColors = m_cOrdinary.GetHexColors(';');
			request.Subordinary = m_cSubordinary.name;
			request.SubordinaryColors = m_cSubordinary.GetHexColors(';');
			//Charges
			string chargesInfo = "";
			string chargesColorsInfo = "";

			// Each charge becomes name:x:y:scale:rotation, and charges are joined by ';'. Scale
			// and rotation use the invariant culture, so the decimal mark is always a dot.
			// Example: "A:100:111:0.25:22.5;B:0:0:-0.5:0". Colours follow the same pattern: ':'
			// within a charge and ';' between charges.
			for (int i = 0; i < m_cCharges.Count; i++)
			{
				Charge charge = m_cCharges[i];
				chargesInfo += charge.name + ':'+ charge.x + ':' + charge.y + ':' + charge.scale.ToString(CultureInfo.InvariantCulture) + ':' + charge.rotation.ToString(CultureInfo.InvariantCulture);
				chargesColorsInfo += charge.GetHexColors(':');
				if (i + 1 < m_cCharges.Count)
				{
					chargesInfo += ';';
					chargesColorsInfo += ';';
				}
			}
			request.Charges = chargesInfo;
			request.ChargesColors = chargesColorsInfo;

			instance.SendShieldData(request, onSendShieldDataCallback, null);
		}

		/// <summary>
		/// A SuccessCode of 1 means the shield was saved. The player shield's cached renders are
		/// then cleared and the working layers are handed to UpdateBISON. Any other code shows an
		/// alert with the ErrorCode. The save callback runs in both cases and is then dropped.
		/// </summary>
		private void onSendShieldDataCallback(IShieldProvider provider, IShieldResponse response)
		{
			if (response.SuccessCode == 1)
			{
				ShieldFactory.PlayerShield.Renders.Clear();
				ShieldFactory.PlayerShield.UpdateBISON(m_cField, m_cOrdinary, m_cSubordinary, m_cCharges.ToArray(),m_cBaseElement);
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_ShieldSaved","Your shield has been successfully saved!"));
			}
			else
			{
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_ErrorSavingShield","Error saving shield data: ") + response.ErrorCode);
			}
			if(onSaveDelegate != null)
			{
				onSaveDelegate();
				onSaveDelegate = null;
			}
		}








		/// <summary>
		/// Rebuilds the thumbnail strip from m_cCharges after a delete, reorder or undo, so each
		/// thumbnail's Data matches its new list index. When the list is empty, the strip ends up
		/// empty and zero wide.
		/// </summary>
		public void UpdateChargeThumbnails ()
		{
			m_ChargeThumbnailContainer.clearControls();
			m_ChargeThumbnailContainer.Size = new System.Drawing.Size(0, InterfaceMgr.minButtonSize.Height);
			if (m_cCharges.Count > 0)
			{
				for (int i = 0; i < m_cCharges.Count; i++)
				{
					TouchShieldThumbnail tempThumbnail = new TouchShieldThumbnail(m_cCharges[i], categories.charge, m_cCharges[i].id,true, i * 0.035f);
					tempThumbnail.Position = new System.Drawing.Point(m_ChargeThumbnailContainer.Width, 0);
					tempThumbnail.SetColor(AssetLoader.styleManager.DarkTextColor());
					m_ChargeThumbnailContainer.addControl(tempThumbnail);
					tempThumbnail.setClickDelegate(OnChargeSelected);
					m_ChargeThumbnailContainer.Width = tempThumbnail.Rectangle.Right;
					tempThumbnail.Data = i;
				}
				m_ChargeThumbnailContainer.Visible = true;
			}
		}

		/// <summary>
		/// Handles a thumbnail tap. It reads the charge index from the tapped control's Data,
		/// highlights that thumbnail, puts the delete button above it and the layer arrows beside
		/// it. The arrows capture selectedIndex and selectedCharge, so each moves this exact charge
		/// one place down or up. Example: with three charges, tapping index 0 shows only the right
		/// arrow, which calls ChangeChargeLayer(1, charge).
		/// </summary>
		public void OnChargeSelected ()
		{
			if (m_SelectedChargeThumbnail != null)
			{
				m_SelectedChargeThumbnail.SetColor(AssetLoader.styleManager.DarkTextColor());
			}
			int selectedIndex = CustomSelfDrawPanel.StaticClickedControl.Data;
			m_SelectedChargeThumbnail = (TouchShieldThumbnail)CustomSelfDrawPanel.StaticClickedControl;
			m_SelectedChargeThumbnail.SetColor(AssetLoader.styleManager.ButtonConfirmColor());

			m_DeleteChargeButton.Position = new System.Drawing.Point(m_SelectedChargeThumbnail.X, Height - InterfaceMgr.minButtonSize.Height * 2);
			m_DeleteChargeButton.Visible = true;

			Charge selectedCharge = m_cCharges[selectedIndex];
			// Tapping the charge that is already selected skips SetSelectedElement, which keeps
			// its current swatches and palette state.
			if (m_SelectedCharge != selectedCharge)
			{
				m_SelectedCharge = selectedCharge;
				SetSelectedElement(m_SelectedCharge);
			}

			if (selectedIndex > 0)
			{
				m_decreaseChargeLayerBtn.Position = new System.Drawing.Point(m_SelectedChargeThumbnail.X - m_decreaseChargeLayerBtn.Width, Height - InterfaceMgr.minButtonSize.Height * 2);
				m_decreaseChargeLayerBtn.setClickDelegate(delegate() { ChangeChargeLayer(selectedIndex - 1, selectedCharge); });
				m_decreaseChargeLayerBtn.Visible = true;
			}
			else
			{
				m_decreaseChargeLayerBtn.Visible = false;
			}

			if (selectedIndex < m_cCharges.Count - 1)
			{
				m_increaseChargeLayerBtn.Position = new System.Drawing.Point(m_SelectedChargeThumbnail.X + m_decreaseChargeLayerBtn.Width, Height - InterfaceMgr.minButtonSize.Height * 2);
				m_increaseChargeLayerBtn.setClickDelegate(delegate() { ChangeChargeLayer(selectedIndex + 1, selectedCharge); });
				m_increaseChargeLayerBtn.Visible = true;
			}
			else
			{
				m_increaseChargeLayerBtn.Visible = false;
			}
		}

		public void ShowChargeControls()
		{
			m_ChargeControlContainer.Visible = true;
		}


		public void HideChargeControls()
		{
			m_ChargeControlContainer.Visible = false;
		}




		#region ShieldAltering
		/// <summary>
		/// Undo snapshots, newest on top. Handlers push a snapshot before they change anything, so
		/// popping it returns to the state before that change.
		/// </summary>
		private Stack<ShieldData> m_shieldStates;

		private void saveShieldState ()
		{
			m_shieldStates.Push(new ShieldData(m_cBaseElement, m_cField, m_cOrdinary, m_cSubordinary, m_cCharges));
			m_undoBtn.Enabled = true;
		}

		/// <summary>
		/// Pops the newest snapshot and restores only the layers that differ from the current ones.
		/// Each changed single layer is rebuilt from its ID, flags and colours, re-rendered and
		/// selected. If the charge count or any charge differs, all charges are removed and
		/// re-added from the snapshot. Undo is disabled once the stack is empty.
		/// </summary>
		public void OnUndo ()
		{
			if (m_shieldStates.Count > 0)
			{
				ShieldData data = m_shieldStates.Pop();
				if (data.BaseElement != m_cBaseElement)
				{
					m_cBaseElement = new ShieldElement(data.BaseElement.ID);
					m_cBaseElement.IsEditable = data.BaseElement.IsEditable;
					m_cBaseElement.IsUnlocked = data.BaseElement.IsUnlocked;
					m_cBaseElement.colours = data.BaseElement.Colours;
					m_baseTexture = m_cBaseElement.Render(m_ShieldSize, m_ShieldSize);
					m_baseImage.SetTexture(m_baseTexture);
					SetSelectedElement(m_cBaseElement);
					m_rerenderActions++;
				}
				if (data.Field != m_cField)
				{
					m_cField = new Field(data.Field.ID);
					m_cField.IsEditable = data.Field.IsEditable;
					m_cField.IsUnlocked = data.Field.IsUnlocked;
					m_cField.colours = data.Field.Colours;
					m_fieldTexture = m_cField.Render(m_ShieldSize, m_ShieldSize);
					m_fieldImage.SetTexture(m_fieldTexture);
					SetSelectedElement(m_cField);
				}
				if (data.Ordinary != m_cOrdinary)
				{
					m_cOrdinary = new Ordinary(data.Ordinary.ID);
					m_cOrdinary.IsEditable = data.Ordinary.IsEditable;
					m_cOrdinary.IsUnlocked = data.Ordinary.IsUnlocked;
					m_cOrdinary.colours = data.Ordinary.Colours;
					m_ordinaryTexture = m_cOrdinary.Render(m_ShieldSize, m_ShieldSize);
					m_ordinaryImage.SetTexture(m_ordinaryTexture);
					SetSelectedElement(m_cOrdinary);
				}
				if (data.Subordinary != m_cSubordinary)
				{
					m_cSubordinary = new Subordinary(data.Subordinary.ID);
					m_cSubordinary.IsEditable = data.Subordinary.IsEditable;
					m_cSubordinary.IsUnlocked = data.Subordinary.IsUnlocked;
					m_cSubordinary.colours = data.Subordinary.Colours;
					m_subordinaryTexture = m_cSubordinary.Render(m_ShieldSize, m_ShieldSize);
					m_subordinaryImage.SetTexture(m_subordinaryTexture);
					SetSelectedElement(m_cSubordinary);
				}
				// Compares the count first, then each charge in order, stopping at the first
				// mismatch.
				bool chargesAreDifferent = data.Charges.Length != m_cCharges.Count;
				if (!chargesAreDifferent)
				{
					for (int i = 0; i < data.Charges.Length; i++)
					{
						if (data.Charges[i] != m_cCharges[i])
						{
							chargesAreDifferent = true;
							break;
						}
					}
					
				}
				if (chargesAreDifferent)
				{
					// Passing false keeps these restoring steps off the stack, so an undo does not
					// push new history.
					DeleteAllCharges(false);
					for (int i = 0; i < data.Charges.Length; i++)
					{
						AddCharge(data.Charges[i].ElementData.ID, false, data.Charges[i]);
					}
				}
			}
			m_undoBtn.Enabled = m_shieldStates.Count > 0;
		}

		/// <summary>
		/// Applies the tapped palette colour (its Data is the palette index) to the slot named by
		/// m_ColourToBeChanged.Data, after pushing undo state. Only that one layer is re-rendered,
		/// and the swatch takes the new colour. Example: on the field tab, swatch Data 2 with
		/// palette index 7 sets m_cField.colours[1] to 7.
		/// </summary>
		private void OnColourSelected ()
		{
			saveShieldState();
			m_rotateLeftBtn.Visible = true;
			m_rotateRightBtn.Visible = true;
			m_scaleUpBtn.Visible = true;
			m_scaleDownBtn.Visible = true;
			int idx = CustomSelfDrawPanel.StaticClickedControl.Data;
			switch (m_SelectedElement.Category)
			{
				case categories.field:
					// On the field tab, Data 0 is the base element's swatch.
					if (m_ColourToBeChanged.Data == 0)
					{
						m_cBaseElement.colours[0] = idx;
						m_baseTexture = m_cBaseElement.Render(m_ShieldSize, m_ShieldSize);
						m_baseImage.SetTexture(m_baseTexture);
						m_baseImage.invalidate();
					}
					else
					{
						m_cField.colours[m_ColourToBeChanged.Data - 1] = idx;
						m_fieldTexture = m_cField.Render(m_ShieldSize, m_ShieldSize);
						m_fieldImage.SetTexture(m_fieldTexture);
						m_fieldImage.invalidate();
					}
					break;
				case categories.ordinary:
					m_cOrdinary.colours[m_ColourToBeChanged.Data] = idx;
					m_ordinaryTexture = m_cOrdinary.Render(m_ShieldSize, m_ShieldSize);
					m_ordinaryImage.SetTexture(m_ordinaryTexture);
					m_ordinaryImage.invalidate();
					break;
				case categories.subordinary:
					m_cSubordinary.colours[m_ColourToBeChanged.Data] = idx;
					m_subordinaryTexture = m_cSubordinary.Render(m_ShieldSize, m_ShieldSize);
					m_subordinaryImage.SetTexture(m_subordinaryTexture);
					m_subordinaryImage.invalidate();
					break;
				case categories.charge:
					// Charges change colour through ChangeColor. The selected thumbnail is
					// re-rendered so the strip shows the new colour too.
					m_SelectedCharge.ChangeColor(m_ColourToBeChanged.Data, idx);
					m_chargeTextures[m_SelectedCharge] = m_SelectedCharge.Render(m_ShieldSize, m_ShieldSize);
					m_chargeImages[m_SelectedCharge].SetTexture(m_chargeTextures[m_SelectedCharge]);
					m_chargeImages[m_SelectedCharge].invalidate();
					if (m_SelectedChargeThumbnail != null)
					{
						m_SelectedChargeThumbnail.RenderElement();
					}
					break;
				default:
					break;
			}
			m_ColourToBeChanged.SetFlatIconColors(ShieldPalette.colours[idx], AssetLoader.styleManager.ButtonNormalColor());
			m_ColourPicker.Visible = false;
			m_ColourToBeChanged = null;
			invalidate();
		}


		/// <summary>
		/// Replaces the field, ordinary or subordinary with a new element of the given id in its
		/// default colours, re-renders it and selects it. Any other category changes nothing but
		/// still pushes undo state when asked and returns true. ClearShield passes false after
		/// pushing its own snapshot, so one undo restores everything it cleared.
		/// </summary>
		public bool ChangeSingleElement (categories cat, int id, bool shouldSaveShieldState = true)
		{
			if (shouldSaveShieldState)
			{
				saveShieldState();
			}
			switch (cat)
			{
				case categories.field:
					m_cField = new Field(id);
					m_cField.SetDefaultColours();
					m_fieldTexture = m_cField.Render(m_ShieldSize, m_ShieldSize);
					m_fieldImage.SetTexture(m_fieldTexture);
					// A field change also resets the base element to its default colours, because
					// the base colour is edited from the field tab.
					m_cBaseElement.SetDefaultColours();
					m_baseTexture = m_cBaseElement.Render(m_ShieldSize, m_ShieldSize);
					m_baseImage.SetTexture(m_baseTexture);
					SetSelectedElement(m_cField);
					break;
				case categories.ordinary:
					m_cOrdinary = new Ordinary(id);
					m_cOrdinary.SetDefaultColours();
					m_ordinaryTexture = m_cOrdinary.Render(m_ShieldSize, m_ShieldSize);
					m_ordinaryImage.SetTexture(m_ordinaryTexture);
					SetSelectedElement(m_cOrdinary);
					break;
				case categories.subordinary:
					m_cSubordinary = new Subordinary(id);
					m_cSubordinary.SetDefaultColours();
					m_subordinaryTexture = m_cSubordinary.Render(m_ShieldSize, m_ShieldSize);
					m_subordinaryImage.SetTexture(m_subordinaryTexture);
					SetSelectedElement(m_cSubordinary);
					break;
				default:
					break;
			}
			invalidate();
			return true;
		}


		/// <summary>
		/// Adds a charge after all others, either new with default values or rebuilt from undo
		/// data. It renders the charge, appends its thumbnail to the strip and selects it. If the
		/// catalogue entry for id is not editable, all existing charges are removed first, so that
		/// charge starts out in an empty list.
		/// </summary>
		public void AddCharge(int id,bool shouldSaveShieldState = true, ChargeData? chargeData = null)
		{
			if (shouldSaveShieldState)
			{
				saveShieldState();
			}
			if (!ShieldFactory.chargeThumbnails[id].IsEditable)
			{
				DeleteAllCharges(false);
			}
			Charge tempCharge = new Charge(id);
			if (chargeData.HasValue)
			{
				tempCharge.IsEditable = chargeData.Value.ElementData.IsEditable;
				tempCharge.IsUnlocked = chargeData.Value.ElementData.IsUnlocked;
				tempCharge.colours = chargeData.Value.ElementData.Colours;
				tempCharge.x = chargeData.Value.xPos;
				tempCharge.y = chargeData.Value.yPos;
				tempCharge.rotation = chargeData.Value.Rotation;
				tempCharge.scale = chargeData.Value.Scale;
			}
			else
			{
				tempCharge.IsEditable = ShieldFactory.chargeThumbnails[id].IsEditable;
				// New editable charges start at scale 0.25 and non-editable ones at 0.5. 0.5 is
				// the largest scale the scale buttons allow, and it puts the charge at 0, 0 under
				// the centre rule.
				tempCharge.scale = tempCharge.IsEditable ? 0.25f :0.5f;
				tempCharge.SetDefaultColours();
			}
			Texture2D tempTexture = tempCharge.Render(m_ShieldSize, m_ShieldSize);
			RuntimeImage tempImg = new RuntimeImage(tempTexture);

			m_cCharges.Add(tempCharge);
			m_chargeTextures.Add(tempCharge, tempTexture);
			m_chargeImages.Add(tempCharge, tempImg);

			if (m_SelectedChargeThumbnail != null)
			{
				m_SelectedChargeThumbnail.SetColor(AssetLoader.styleManager.DarkTextColor());
			}
			
			TouchShieldThumbnail tempThumbnail = new TouchShieldThumbnail(tempCharge, categories.charge, tempCharge.id);
			tempThumbnail.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
			tempThumbnail.Position = new System.Drawing.Point(m_ChargeThumbnailContainer.Width, 0);
			m_ChargeThumbnailContainer.addControl(tempThumbnail);
			tempThumbnail.setClickDelegate(OnChargeSelected);
			m_ChargeThumbnailContainer.Width = tempThumbnail.Rectangle.Right;
			tempThumbnail.Data = m_cCharges.Count - 1;
			m_SelectedChargeThumbnail = tempThumbnail;
			m_ChargeThumbnailContainer.Position = new System.Drawing.Point(0, Height - InterfaceMgr.minButtonSize.Height);
			m_ChargeThumbnailContainer.Visible = true;
			m_DeleteChargeButton.Position = new System.Drawing.Point(m_SelectedChargeThumbnail.X, Height - InterfaceMgr.minButtonSize.Height * 2);
			m_DeleteChargeButton.Visible = true;
			
			// The new charge is always last here, so only the left arrow can appear. That arrow
			// reads m_SelectedCharge when tapped, and it is set to this charge further down.
			int layer = m_cCharges.IndexOf(tempCharge);
			if (layer > 0)
			{
				m_decreaseChargeLayerBtn.Position = new System.Drawing.Point(m_SelectedChargeThumbnail.X - m_decreaseChargeLayerBtn.Width, Height - InterfaceMgr.minButtonSize.Height * 2);
				m_decreaseChargeLayerBtn.setClickDelegate(delegate() { ChangeChargeLayer(layer - 1, m_SelectedCharge); });
				m_decreaseChargeLayerBtn.Visible = true;
			}
			else
			{
				m_decreaseChargeLayerBtn.Visible = false;
			}

			if (layer < m_cCharges.Count - 1)
			{
				m_increaseChargeLayerBtn.Position = new System.Drawing.Point(m_SelectedChargeThumbnail.X + m_decreaseChargeLayerBtn.Width, Height - InterfaceMgr.minButtonSize.Height * 2);
				m_increaseChargeLayerBtn.setClickDelegate(delegate() { ChangeChargeLayer(layer + 1, m_SelectedCharge); });
				m_increaseChargeLayerBtn.Visible = true;
			}
			else
			{
				m_increaseChargeLayerBtn.Visible = false;
			}

			tempImg.Position = System.Drawing.Point.Empty;
			m_ElementContainer.addControl(tempImg, -1);

			m_SelectedCharge = tempCharge;
			SetSelectedElement(tempCharge);
			m_ElementContainer.invalidate();
		}

		/// <summary>
		/// Resets field, ordinary and subordinary to id 0 with default colours and removes all
		/// charges. It acts, and pushes a single undo snapshot, only when the base element's first
		/// colour is not 1, any of the three ids is not 0, or a charge exists.
		/// </summary>
		public void ClearShield()
		{
			if (m_cBaseElement.colours[0] != 1 || m_cField.id != 0 || m_cOrdinary.id != 0 || m_cSubordinary.id != 0 || m_cCharges.Count > 0)
			{
				saveShieldState();

				ChangeSingleElement(categories.field, 0, false);
				ChangeSingleElement(categories.ordinary, 0, false);
				ChangeSingleElement(categories.subordinary, 0, false);
				DeleteAllCharges(false);
			}
		}

		/// <summary>
		/// Mirrors the charge by negating its scale. The sign of scale is the mirror flag that the
		/// rotate and scale handlers test.
		/// </summary>
		public void OnFlip()
		{
			if (m_SelectedCharge == null)
				return;

			saveShieldState();

			m_SelectedCharge.scale = m_SelectedCharge.scale * -1;
			m_chargeTextures[m_SelectedCharge] = m_SelectedCharge.Render(m_ShieldSize, m_ShieldSize);
			m_chargeImages[m_SelectedCharge].SetTexture(m_chargeTextures[m_SelectedCharge]);
			m_rerenderActions++;
		}

		/// <summary>
		/// Moves a charge to list index newLayer and its image to container index 5 + newLayer, so
		/// list order and container order stay in step. Thumbnails are then rebuilt so their Data
		/// matches the new order. Finally the charge is selected again by pointing
		/// StaticClickedControl at its new thumbnail and calling OnChargeSelected, which
		/// repositions the delete and arrow buttons.
		/// </summary>
		public void ChangeChargeLayer(int newLayer, Charge charge)
		{
			saveShieldState();
			RuntimeImage tempImage = m_chargeImages[charge];
			m_ElementContainer.removeControl(tempImage);

			m_ElementContainer.addControl(tempImage, 5 + newLayer);
			// Remove followed by Insert leaves the length unchanged, so newLayer must lie between
			// 0 and Count - 1, which the arrow visibility rules ensure.
			m_cCharges.Remove(charge);
			m_cCharges.Insert(newLayer, charge);

			UpdateChargeThumbnails();

			HideChargeControls();
			// Clearing m_SelectedCharge makes OnChargeSelected below treat the charge as newly
			// chosen and set it again.
			m_SelectedCharge = null;
			m_SelectedChargeThumbnail = null;
			m_ColourPicker.Visible = false;
			m_ColourButtonContainer.Visible = false;
			m_DeleteChargeButton.Visible = false;
			m_decreaseChargeLayerBtn.Visible = false;
			m_increaseChargeLayerBtn.Visible = false;
			SetSelectedElement(charge);

			//select the new thumbnail again
			for (int i = 0; i < m_ChargeThumbnailContainer.Controls.Count; i++)
			{
				if (m_ChargeThumbnailContainer.Controls[i] is TouchShieldThumbnail)
				{
					TouchShieldThumbnail tempThumbnail = (TouchShieldThumbnail)m_ChargeThumbnailContainer.Controls[i];
					if (tempThumbnail.Element == charge)
					{
						Debug.Log("Found");
						CustomSelfDrawPanel.StaticClickedControl = tempThumbnail;
						break;
					}
				}
			}
			OnChargeSelected();
		}

		/// <summary>
		/// Shifts the selected charge by the nudge vector in charge units, for example (-2, 0) for
		/// the left arrow. It pushes undo state first and re-renders only that charge.
		/// </summary>
		public void OnNudge (Vector2 nudge)
		{
			if (m_SelectedCharge == null)
				return;

			saveShieldState();

			m_SelectedCharge.x += (int)nudge.x;
			m_SelectedCharge.y += (int)nudge.y;
			m_chargeTextures[m_SelectedCharge] = m_SelectedCharge.Render(m_ShieldSize, m_ShieldSize);
			m_chargeImages[m_SelectedCharge].SetTexture(m_chargeTextures[m_SelectedCharge]);
			m_rerenderActions ++ ;
		}

		/// <summary>
		/// Turns by 22.5 degrees; the step's sign is reversed when scale is negative, meaning the
		/// charge is mirrored. A negative result wraps by adding 360, so 0 - 22.5 becomes 337.5.
		/// </summary>
		public void OnRotateLeft ()
		{
			if (m_SelectedCharge == null)
				return;

			saveShieldState();

			if (m_SelectedCharge.scale > 0)
			{
				m_SelectedCharge.rotation -= 22.5f;
			}
			else
			{
				m_SelectedCharge.rotation += 22.5f;
			}
			if (m_SelectedCharge.rotation < 0)
			{
				m_SelectedCharge.rotation += 360f;
			}
			m_chargeTextures[m_SelectedCharge] = m_SelectedCharge.Render(m_ShieldSize, m_ShieldSize);
			m_chargeImages[m_SelectedCharge].SetTexture(m_chargeTextures[m_SelectedCharge]);
			m_rerenderActions++;
		}

		/// <summary>
		/// Counterpart of OnRotateLeft. Only values above 360 wrap, so 337.5 + 22.5 stays at 360,
		/// and one more step gives 22.5.
		/// </summary>
		public void OnRotateRight ()
		{
			if (m_SelectedCharge == null)
				return;

			saveShieldState();

			if (m_SelectedCharge.scale > 0)
			{
				m_SelectedCharge.rotation += 22.5f;
			}
			else
			{
				m_SelectedCharge.rotation -= 22.5f;
			}
			if (m_SelectedCharge.rotation > 360f)
			{
				m_SelectedCharge.rotation -= 360f;
			}
			m_chargeTextures[m_SelectedCharge] = m_SelectedCharge.Render(m_ShieldSize, m_ShieldSize);
			m_chargeImages[m_SelectedCharge].SetTexture(m_chargeTextures[m_SelectedCharge]);
			m_rerenderActions++;
		}

		/// <summary>
		/// Grows the scale's magnitude by 0.05 within 0.1 to 0.5 and keeps its sign, so a mirrored
		/// charge stays mirrored. Example: -0.45 becomes -0.5, and -0.5 stays at -0.5.
		/// </summary>
		public void OnScaleUp ()
		{
			if (m_SelectedCharge == null)
				return;
			
			saveShieldState();
			
			if (m_SelectedCharge.scale < 0)
			{
				m_SelectedCharge.scale = Mathf.Clamp(m_SelectedCharge.scale - 0.05f, -0.5f, -0.1f);
			}
			else
			{
				m_SelectedCharge.scale = Mathf.Clamp(m_SelectedCharge.scale + 0.05f, 0.1f, 0.5f);
			}

			m_chargeTextures[m_SelectedCharge] = m_SelectedCharge.Render(m_ShieldSize, m_ShieldSize);
			m_chargeImages[m_SelectedCharge].SetTexture(m_chargeTextures[m_SelectedCharge]);
			m_rerenderActions++;
		}

		/// <summary>
		/// Shrinks the magnitude by 0.05 with the same limits. Example: 0.12 becomes 0.07, which is
		/// clamped to 0.1.
		/// </summary>
		public void OnScaleDown ()
		{
			if (m_SelectedCharge == null)
				return;

			saveShieldState();

			if (m_SelectedCharge.scale < 0)
			{
				m_SelectedCharge.scale = Mathf.Clamp(m_SelectedCharge.scale + 0.05f, -0.5f, -0.1f);
			}
			else
			{
				m_SelectedCharge.scale = Mathf.Clamp(m_SelectedCharge.scale - 0.05f, 0.1f, 0.5f);
			}

			m_chargeTextures[m_SelectedCharge] = m_SelectedCharge.Render(m_ShieldSize, m_ShieldSize);
			m_chargeImages[m_SelectedCharge].SetTexture(m_chargeTextures[m_SelectedCharge]);
			m_rerenderActions++;
		}

		/// <summary>
		/// Removes every charge image from the container and both maps, empties the list, hides the
		/// charge buttons and rebuilds the now-empty thumbnail strip.
		/// </summary>
		public void DeleteAllCharges(bool shouldSaveShieldState = true)
		{
			if (shouldSaveShieldState)
			{
				saveShieldState();
			}
			// The loop walks m_cCharges while changing only the dictionaries; the list itself is
			// cleared after the loop.
			foreach (Charge charge in m_cCharges)
			{
				m_ElementContainer.removeControl(m_chargeImages[charge]);
				m_chargeImages.Remove(charge);
				m_chargeTextures.Remove(charge);
			}
			m_cCharges.Clear();
			m_SelectedCharge = null;
			m_ColourPicker.Visible = false;
			m_ColourButtonContainer.Visible = false;
			m_DeleteChargeButton.Visible = false;
			m_decreaseChargeLayerBtn.Visible = false;
			m_increaseChargeLayerBtn.Visible = false;
			UpdateChargeThumbnails();
			HideChargeControls();
			m_rerenderActions++;
		}

		/// <summary>
		/// Removes the selected charge from the container, both maps and the list. Thumbnails are
		/// then rebuilt so the remaining indexes close the gap.
		/// </summary>
		public void DeleteCharge()
		{
			saveShieldState();
			m_ElementContainer.removeControl(m_chargeImages[m_SelectedCharge]);
			m_chargeImages.Remove(m_SelectedCharge);
			m_chargeTextures.Remove(m_SelectedCharge);
			m_cCharges.Remove(m_SelectedCharge);
			m_SelectedCharge = null;
			m_ColourPicker.Visible = false;
			m_ColourButtonContainer.Visible = false;
			m_DeleteChargeButton.Visible = false;
			m_decreaseChargeLayerBtn.Visible = false;
			m_increaseChargeLayerBtn.Visible = false;
			UpdateChargeThumbnails();
			HideChargeControls();
			m_rerenderActions++;
		}
		#endregion

		/// <summary>
		/// Records the press point in screen coordinates with Y counted from the top. Unity's mouse
		/// Y counts from the bottom, so it is flipped against Screen.height. The drag starts only
		/// in an edit mode other than NONE, with an editable charge selected.
		/// </summary>
		private void OnStartDrag()
		{
			if (m_CurrentEditMode == ChargeEditMode.NONE)
				return;
			if (m_SelectedCharge == null || !m_SelectedCharge.IsEditable)
				return;

			m_DragAnchor = new System.Drawing.Point((int)Input.mousePosition.x, Screen.height - (int)Input.mousePosition.y) ;
			m_IsDragging = true;
		}

		/// <summary>
		/// Commits a move. The pixel offset is scaled by 460 / m_ShieldSize into charge units and
		/// added to x and y; the charge is re-rendered at its new place and its image returns to
		/// the origin. Example: a 40-pixel drag to the right on a 400-pixel shield adds 46 to x.
		/// </summary>
		private void OnEndDrag()
		{
			if (!m_IsDragging)
				return;
			// The flag is cleared before the other checks, so a release is handled only once, even
			// when unityOverridableUpdate ends the drag first.
			m_IsDragging = false;
			if (m_SelectedCharge == null)
				return;
			switch (m_CurrentEditMode)
			{
				case ChargeEditMode.MOVE:
					if (!m_SelectedCharge.IsEditable)
						return;
					// Undo state is pushed at release, so a whole drag is one undo step.
					saveShieldState();
					m_SelectedCharge.x += (int)((460f) * ((float)m_DragRelativePoition.X / (float)m_ShieldSize));
					m_SelectedCharge.y += (int)((460f) * ((float)m_DragRelativePoition.Y / (float)m_ShieldSize));
					m_chargeTextures[m_SelectedCharge] = m_SelectedCharge.Render(m_ShieldSize, m_ShieldSize);
					m_chargeImages[m_SelectedCharge].SetTexture(m_chargeTextures[m_SelectedCharge]);
					m_chargeImages[m_SelectedCharge].Position = System.Drawing.Point.Empty;
					m_DragRelativePoition = System.Drawing.Point.Empty;
					m_ElementContainer.invalidate();
					m_rerenderActions++;
					break;
				case ChargeEditMode.ROTATE:
					break;
				case ChargeEditMode.SCALE:
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Runs every frame. It releases assets after more than five re-renders and, while a MOVE
		/// drag is under way, shows the charge image shifted by the pointer's offset from the
		/// anchor. If the pointer leaves the overlay's screen rectangle, the drag ends as a release
		/// and commits the last recorded offset.
		/// </summary>
		public override void unityOverridableUpdate(System.Drawing.Point parentLocation)
		{
			if (m_rerenderActions > 5)
			{
				Resources.UnloadUnusedAssets();
				GC.Collect();
				m_rerenderActions = 0;
			}
			if (m_IsDragging)
			{
				switch (m_CurrentEditMode)
				{
					case ChargeEditMode.MOVE:
						System.Drawing.Rectangle rect = m_ChargeEditOverlay.ScreenRectangle;
						if (!rect.Contains((int)Input.mousePosition.x, Screen.height-(int)Input.mousePosition.y))
						{
							OnEndDrag();
							return;
						}
						if (m_SelectedCharge == null || !m_SelectedCharge.IsEditable)
							return;
						// Example: an anchor at (300, 200) and a pointer at (330, 190) give an
						// offset of (30, -10).
						m_DragRelativePoition = new System.Drawing.Point((int)Input.mousePosition.x, Screen.height - (int)Input.mousePosition.y) - (System.Drawing.Size)m_DragAnchor;
						m_chargeImages[m_SelectedCharge].Position = m_DragRelativePoition;
						m_ElementContainer.invalidate();
						break;
					case ChargeEditMode.ROTATE:
						break;
					case ChargeEditMode.SCALE:
						break;
					default:
						break;
				}
			}
		}
	}
}
