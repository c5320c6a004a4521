using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// One piece of an avatar: its category, its model number and colour, the palette it may be
	/// coloured from, and the parts drawn with it that share its colour.
	/// </summary>
	public class AvatarItem
	{
		public int ItemID;
		public AvatarItemType Category;
		public AvatarGender Gender = AvatarGender.NONE;
		public AvatarColourGroup ColourGroup = AvatarColourGroup.NONE;
		public Color ItemColor;
		public List<AvatarItem> Children = new List<AvatarItem>();

		public Color[] ColourRange
		{
			get { return AvatarManager.Instance.GetColourRange(ColourGroup); }
		}

		/// <summary>
		/// The picture of this model; an item with ID -1 (none worn) has none.
		/// </summary>
		public BaseImage Image
		{
			get { return ItemID < 0 ? BaseImage.Blank : new BaseImage(AssetPaths.AssetIconsAvatar, "avatar_" + Category.ToString().ToLowerInvariant() + "_" + ItemID); }
		}

		public AvatarItem Clone()
		{
			AvatarItem copy = (AvatarItem)MemberwiseClone();
			copy.Children = new List<AvatarItem>();
			foreach (AvatarItem child in Children)
			{
				copy.Children.Add(child.Clone());
			}
			return copy;
		}
	}

	/// <summary>
	/// The catalogue of avatar items and colours, the player's stored avatar and the copy being
	/// edited.
	/// </summary>
	public class AvatarManager
	{
		static AvatarManager instance;

		public static AvatarManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new AvatarManager();
				}
				return instance;
			}
		}

		/// <summary>
		/// Models per category, in AvatarItemType order (the editor's item previews cover the same
		/// numbers). Tabard, head and weapon may also be left off (ID -1).
		/// </summary>
		static readonly int[] modelCounts = new int[] { 4, 14, 6, 11, 6, 4, 12, 8, 5, 8, 6, 7, 1 };

		AvatarContainer storedAvatar;
		AvatarData storedAvatarSource;

		/// <summary>
		/// The copy the avatar editor changes; it replaces the stored avatar when saved.
		/// </summary>
		public AvatarContainer WIPAvatar = new AvatarContainer();

		/// <summary>
		/// The player's avatar as last loaded from the login data or saved; a new login's data is
		/// loaded again.
		/// </summary>
		public AvatarContainer StoredAvatar
		{
			get
			{
				if (storedAvatar == null || storedAvatarSource != RemoteServices.Instance.UserAvatar)
				{
					storedAvatar = new AvatarContainer();
					storedAvatar.ImportFromData(RemoteServices.Instance.UserAvatar);
					storedAvatarSource = RemoteServices.Instance.UserAvatar;
				}
				return storedAvatar;
			}
		}

		public Color[] GetColourRange(AvatarColourGroup group)
		{
			switch (group)
			{
				case AvatarColourGroup.NORMAL: return AvatarData.NormalColours;
				case AvatarColourGroup.NATURAL: return AvatarData.NaturalColours;
				case AvatarColourGroup.SKIN: return AvatarData.SkinColours;
				case AvatarColourGroup.HAIR: return AvatarData.HairColours;
				case AvatarColourGroup.METAL: return AvatarData.MetalColours;
			}
			return new Color[] { Color.White };
		}

		/// <summary>
		/// The item of that category and model, coloured with the first colour of its palette.
		/// The palette follows the rules of AvatarData's colour ranges.
		/// </summary>
		public AvatarItem GetItem(AvatarItemType cat, int id, AvatarGender gender)
		{
			AvatarItem item = new AvatarItem();
			item.Category = cat;
			item.ItemID = id;
			item.ColourGroup = getColourGroup(cat, id);
			item.ItemColor = item.ColourRange[0];
			return item;
		}

		AvatarColourGroup getColourGroup(AvatarItemType cat, int id)
		{
			AvatarData model = new AvatarData();
			switch (cat)
			{
				case AvatarItemType.BODY: return AvatarColourGroup.SKIN;
				case AvatarItemType.FACE:
				case AvatarItemType.HAIR: return AvatarColourGroup.HAIR;
				case AvatarItemType.WEAPON: return AvatarColourGroup.NATURAL;
				case AvatarItemType.FLOOR:
				case AvatarItemType.NONE: return AvatarColourGroup.NONE;
				case AvatarItemType.LEGS: model.legs = id; return model.getLegsColourRange() == AvatarData.MetalColours ? AvatarColourGroup.METAL : AvatarColourGroup.NORMAL;
				case AvatarItemType.FEET: model.feet = id; return model.getFeetColourRange() == AvatarData.MetalColours ? AvatarColourGroup.METAL : AvatarColourGroup.NORMAL;
				case AvatarItemType.TORSO: model.torso = id; return model.getTorsoColourRange() == AvatarData.MetalColours ? AvatarColourGroup.METAL : AvatarColourGroup.NORMAL;
				case AvatarItemType.HANDS: model.hands = id; return model.getHandsColourRange() == AvatarData.MetalColours ? AvatarColourGroup.METAL : AvatarColourGroup.NORMAL;
				case AvatarItemType.SHOULDERS: model.shoulder = id; return model.getShouldersColourRange() == AvatarData.MetalColours ? AvatarColourGroup.METAL : AvatarColourGroup.NORMAL;
				case AvatarItemType.HEAD: model.head = id; return model.getHeadColourRange() == AvatarData.MetalColours ? AvatarColourGroup.METAL : AvatarColourGroup.NORMAL;
			}
			return AvatarColourGroup.NORMAL;
		}

		bool isOptional(AvatarItemType cat)
		{
			return cat == AvatarItemType.TABARD || cat == AvatarItemType.HEAD || cat == AvatarItemType.WEAPON;
		}

		/// <summary>
		/// Every model of the category, with "none" (ID -1) last for the parts that may be left
		/// off.
		/// </summary>
		public List<AvatarItem> GetValidItems(AvatarItemType cat)
		{
			List<AvatarItem> items = new List<AvatarItem>();
			for (int id = 0; id < modelCounts[(int)cat]; id++)
			{
				items.Add(GetItem(cat, id, WIPAvatar.Gender));
			}
			if (isOptional(cat))
			{
				items.Add(GetItem(cat, -1, WIPAvatar.Gender));
			}
			return items;
		}

		/// <summary>
		/// The item a new avatar starts with: the first model, or none for the parts AvatarData
		/// leaves off by default.
		/// </summary>
		public AvatarItem GenerateDefaultItem(AvatarItemType cat)
		{
			return GetItem(cat, isOptional(cat) ? -1 : 0, WIPAvatar.Gender);
		}

		public AvatarItem GenerateRandomItem(AvatarItemType cat)
		{
			List<AvatarItem> items = GetValidItems(cat);
			AvatarItem item = items[random.Next(items.Count)];
			Color[] range = item.ColourRange;
			item.ItemColor = range[random.Next(range.Length)];
			return item;
		}

		readonly Random random = new Random();

		/// <summary>
		/// Uploads the edited avatar and makes it the stored one.
		/// </summary>
		public void SaveWIPAvatar()
		{
			RemoteServices.Instance.UploadAvatar(WIPAvatar.ExportToData());
			StoredAvatar.CopyData(WIPAvatar);
			RemoteServices.Instance.UserAvatar = storedAvatarSource = WIPAvatar.ExportToData();
			WorldMap.CachedUserInfo ownInfo = GameEngine.Instance.World != null ? GameEngine.Instance.World.getStoredUserInfo(RemoteServices.Instance.UserID) : null;
			if (ownInfo != null)
			{
				ownInfo.avatarData = new AvatarContainer();
				ownInfo.avatarData.CopyData(WIPAvatar);
			}
		}
	}
}
