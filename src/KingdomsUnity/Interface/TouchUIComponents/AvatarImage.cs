using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// A player's avatar drawn as its item pictures stacked from the floor up, each tinted with
	/// the item's colour and stretched to the control's size.
	/// </summary>
	public class AvatarImage : CSDControl
	{
		static readonly AvatarItemType[] drawOrder = new AvatarItemType[]
		{
			AvatarItemType.FLOOR, AvatarItemType.BODY, AvatarItemType.LEGS, AvatarItemType.FEET, AvatarItemType.TORSO,
			AvatarItemType.TABARD, AvatarItemType.ARMS, AvatarItemType.HANDS, AvatarItemType.SHOULDERS,
			AvatarItemType.FACE, AvatarItemType.HAIR, AvatarItemType.HEAD, AvatarItemType.WEAPON
		};

		AvatarContainer avatar;

		public void SetUp(AvatarContainer avatarData)
		{
			avatar = avatarData;
			clearControls();
			if (avatar == null)
			{
				return;
			}
			foreach (AvatarItemType category in drawOrder)
			{
				AvatarItem item = avatar.GetItem(category);
				if (item.ItemID < 0)
				{
					continue;
				}
				CSDImage layer = new CSDImage();
				layer.Image = item.Image;
				layer.Colorise = item.ItemColor;
				layer.Position = Point.Empty;
				layer.Size = Size;
				addControl(layer);
			}
			invalidate();
		}

		public void ChangeSize(Size size)
		{
			Size = size;
			SetUp(avatar);
		}

		public void MoveAvatar(Point position)
		{
			Position = position;
		}
	}
}
