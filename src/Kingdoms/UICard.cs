using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using static Kingdoms.CustomSelfDrawPanel;
using CardDefinition = CommonTypes.CardTypes.CardDefinition;

/// <summary>
/// One strategy card as the touch screens draw it: the card's picture at card art size, its title,
/// the number of copies held, and overlays for a card in play or one that can't be played yet.
/// An owned card also carries the player's ids of its copies; UserID is the copy acted on next.
/// </summary>
public class UICard : CSDImage
{
	public CardDefinition Definition;
	public int cardCount;
	public int UserID = -1;
	public List<int> UserIDList = new List<int>();
	public CSDLabel countLabel = CSDLabel.HeaderText();
	public GleamEffect Gleam;

	private CSDImage inPlayOverlay;
	private CSDImage lockOverlay;

	private static Dictionary<int, BaseImage> cardImages = new Dictionary<int, BaseImage>();

	public CSDControl Parent
	{
		get { return parent; }
	}

	public static UICard createCard(ICardData data, int count)
	{
		return createCard((CardDefinition)data, count);
	}

	public static UICard createCard(CardDefinition def, int count)
	{
		UICard card = new UICard();
		card.Definition = def;
		card.Image = cardImage(def.id, def.name);
		card.Size = InterfaceMgr.CardArtSize;

		CSDLabel title = CSDLabel.ButtonText();
		title.Alignment = CSD_Text_Alignment.CENTER_CENTER;
		title.Color = AssetLoader.styleManager.LightTextColor();
		title.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
		title.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
		title.Size = new Size(card.Width - InterfaceMgr.border * 2, card.Height / 4);
		title.Text = def.title;
		card.addControl(title);

		card.Gleam = new GleamEffect();
		card.Gleam.Position = new Point(InterfaceMgr.border / 2, InterfaceMgr.border / 2);
		card.addControl(card.Gleam);

		card.countLabel.Alignment = CSD_Text_Alignment.BOTTOM_RIGHT;
		card.countLabel.Color = AssetLoader.styleManager.LightTextColor();
		card.countLabel.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
		card.countLabel.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
		card.countLabel.Size = new Size(card.Width - InterfaceMgr.border * 2, card.Height - InterfaceMgr.border * 2);
		card.addControl(card.countLabel);

		card.cardCount = count;
		card.countLabel.Text = count.ToString();
		return card;
	}

	/// <summary>
	/// A card the player holds copies of, one per user card id; the count shown is the number of
	/// ids.
	/// </summary>
	public static UICard createOwnedCard(CardDefinition def, List<int> userIDs, int count)
	{
		UICard card = createCard(def, count);
		card.UserIDList = userIDs;
		card.UserID = (userIDs.Count > 0) ? userIDs[0] : -1;
		card.cardCount = userIDs.Count;
		card.countLabel.Text = card.cardCount.ToString();
		return card;
	}

	private static BaseImage cardImage(int cardID, string name)
	{
		BaseImage image;
		if (!cardImages.TryGetValue(cardID, out image))
		{
			image = new BaseImage(AssetPaths.AssetIconsBigCards, name);
			cardImages.Add(cardID, image);
		}
		return image;
	}

	public void changeCount(int change)
	{
		cardCount += change;
		countLabel.Text = cardCount.ToString();
	}

	/// <summary>
	/// True marks this card as in play; false marks it as blocked because another card of its
	/// kind is in play, shown fainter.
	/// </summary>
	public void addInPlayOverlay(bool inPlay)
	{
		if (inPlayOverlay == null)
		{
			inPlayOverlay = new CSDImage();
			inPlayOverlay.Image = (UnityImage)AssetLoader.styleManager.DarkTint();
			inPlayOverlay.Size = Size;
			CSDLabel label = CSDLabel.HeaderText();
			label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			label.Color = AssetLoader.styleManager.LightTextColor();
			label.Size = Size;
			label.Text = SK.Text("TOUCH_Z_Inplay", "In Play");
			inPlayOverlay.addControl(label);
			addControl(inPlayOverlay);
		}
		inPlayOverlay.Alpha = inPlay ? 1f : 0.5f;
	}

	/// <summary>
	/// Greys the card out under a padlock with the reason it can't be played.
	/// </summary>
	public void lockCard(string reason)
	{
		if (lockOverlay == null)
		{
			lockOverlay = new CSDImage();
			lockOverlay.Image = (UnityImage)AssetLoader.styleManager.DarkTint();
			lockOverlay.Size = Size;
			addControl(lockOverlay);
		}
		lockOverlay.clearControls();
		CSDImage padlock = new CSDImage();
		padlock.Image = (UnityImage)GFXLibrary.store_padlock;
		padlock.Size = new Size(Width / 3, Width / 3);
		padlock.Position = new Point(Width / 2 - padlock.Width / 2, Height / 4);
		lockOverlay.addControl(padlock);
		CSDLabel label = CSDLabel.LabelText();
		label.Alignment = CSD_Text_Alignment.TOP_CENTER;
		label.Color = AssetLoader.styleManager.LightTextColor();
		label.Position = new Point(InterfaceMgr.border, padlock.Rectangle.Bottom);
		label.Size = new Size(Width - InterfaceMgr.border * 2, Height - padlock.Rectangle.Bottom);
		label.Text = reason;
		lockOverlay.addControl(label);
	}

	public void setAlpha(float alpha)
	{
		Alpha = alpha;
		foreach (CSDControl control in Controls)
		{
			control.Alpha = alpha;
		}
	}

	public static int cardsNameComparer(UICard a, UICard b)
	{
		return string.Compare(a.Definition.title, b.Definition.title, System.StringComparison.CurrentCulture);
	}

	public static int cardsNameComparerReverse(UICard a, UICard b)
	{
		return cardsNameComparer(b, a);
	}

	public static int cardsIDComparer(UICard a, UICard b)
	{
		return a.Definition.id.CompareTo(b.Definition.id);
	}

	public static int cardsIDComparerReverse(UICard a, UICard b)
	{
		return cardsIDComparer(b, a);
	}

	public static int cardsQuantityComparer(UICard a, UICard b)
	{
		return b.cardCount.CompareTo(a.cardCount);
	}

	public static int cardsQuantityComparerReverse(UICard a, UICard b)
	{
		return cardsQuantityComparer(b, a);
	}
}
