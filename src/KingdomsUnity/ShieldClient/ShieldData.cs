using System.Collections.Generic;
using Stronghold.ShieldClient;

namespace KingdomsUnity.ShieldClient
{
	/// <summary>
	/// A copy of one shield element as it was: its model, locks and colours. It equals an
	/// element that still has the same values.
	/// </summary>
	public struct ElementData
	{
		public int ID;
		public bool IsEditable;
		public bool IsUnlocked;
		public int[] Colours;

		public ElementData(ShieldElement element)
		{
			ID = element.id;
			IsEditable = element.IsEditable;
			IsUnlocked = element.IsUnlocked;
			Colours = element.colours == null ? null : (int[])element.colours.Clone();
		}

		public static bool operator ==(ElementData data, ShieldElement element)
		{
			if (element == null || data.ID != element.id || data.IsEditable != element.IsEditable || data.IsUnlocked != element.IsUnlocked)
			{
				return false;
			}
			if (data.Colours == null || element.colours == null)
			{
				return data.Colours == element.colours;
			}
			if (data.Colours.Length != element.colours.Length)
			{
				return false;
			}
			for (int i = 0; i < data.Colours.Length; i++)
			{
				if (data.Colours[i] != element.colours[i])
				{
					return false;
				}
			}
			return true;
		}

		public static bool operator !=(ElementData data, ShieldElement element)
		{
			return !(data == element);
		}
	}

	/// <summary>
	/// A copy of one charge: its element values and where it sits, turned and scaled.
	/// </summary>
	public struct ChargeData
	{
		public ElementData ElementData;
		public int xPos;
		public int yPos;
		public float Rotation;
		public float Scale;

		public ChargeData(Charge charge)
		{
			ElementData = new ElementData(charge);
			xPos = charge.x;
			yPos = charge.y;
			Rotation = charge.rotation;
			Scale = charge.scale;
		}

		public static bool operator ==(ChargeData data, Charge charge)
		{
			return data.ElementData == charge && data.xPos == charge.x && data.yPos == charge.y && data.Rotation == charge.rotation && data.Scale == charge.scale;
		}

		public static bool operator !=(ChargeData data, Charge charge)
		{
			return !(data == charge);
		}
	}

	/// <summary>
	/// A snapshot of the whole shield being edited, kept on the editor's undo stack.
	/// </summary>
	public class ShieldData
	{
		public ElementData BaseElement;
		public ElementData Field;
		public ElementData Ordinary;
		public ElementData Subordinary;
		public ChargeData[] Charges;

		public ShieldData(ShieldElement baseElement, Field field, Ordinary ordinary, Subordinary subordinary, List<Charge> charges)
		{
			BaseElement = new ElementData(baseElement);
			Field = new ElementData(field);
			Ordinary = new ElementData(ordinary);
			Subordinary = new ElementData(subordinary);
			Charges = charges.ConvertAll(delegate(Charge c) { return new ChargeData(c); }).ToArray();
		}
	}
}
