namespace CommonTypes
{
	/// <summary>
	/// Where one catapult aims on the castle map. elemID -1 and 255,255 mean no target has been
	/// set.
	/// </summary>
	public class CatapultTarget{

		private const int DEFAULT_CATAPULT_RANGE = 35;

		public CastleElement catapult;
		public long elemID = -1;
		public byte xPos = 255;
		public byte yPos = 255;
		public bool valid = true;

		//set the defaults to a position that is the DEAFULT RANGE away from the catapult initially. directed away from the capital
		public void createDefaultLocation(int x, int y, CastleElement elem)
		{
			// Moves the aim 35 tiles from (x,y) along one axis and then clamps it to 33..84 on
			// both axes. For example, x=40, y=60: x<y and 117-40=77 is not less than 60, so xPos
			// becomes 75 and yPos stays 60.
			catapult = elem;
		
			xPos = (byte)x;
			yPos = (byte)y;

			if(x < y)
			{
				if( (117-x) < y)//top left, move it upwards
				{
					yPos -= DEFAULT_CATAPULT_RANGE;
				}
				else //move
				{
					xPos += DEFAULT_CATAPULT_RANGE;
				}
			}
			else
			{
				
				if( (117-x) < y)
				{
					xPos -= DEFAULT_CATAPULT_RANGE;
				}
				else //move
				{
					yPos += DEFAULT_CATAPULT_RANGE;
				}
			}

			
			// Keeps the default aim inside the same 33..84 square that validateCatapultSelect and
			// validateCatapultRange accept.
			if(xPos<33)
			{
				xPos = 33;
			}
			else if (xPos >= 85)
			{
				xPos = 84;
			}
			
			if(yPos<33)
			{
				yPos = 33;
			}
			else if (yPos >= 85)
			{
				yPos = 84;
			}
			
			
			// Always valid after this call, because the clamp above has put the point on the map.
			valid = true;
		}

		public void validate(CastleElement element, int radius)
		{
			// Recomputes valid from the stored aim, so call this after the element moves or the
			// radius changes.
			valid = validateCatapultRange( element, xPos, yPos, radius);
		}

		/// <summary>
		/// Map bounds check only. Coordinates 33 to 84 inclusive pass on both axes, and element
		/// plays no part.
		/// </summary>
		public static bool validateCatapultSelect(CastleElement element, int x, int y)
		{
			if(x<33 || y <33)
			{
				return false;
			}
			if(x>=85 || y>=85)
			{
				return false;
			}
			return true;
		}

		public static bool validateCatapultRange(CastleElement element, int x, int y, int radius)
		{
			// Squared distance, so no square root is needed. Element (50,50) to (60,70) gives
			// 100+400=500.
			int distSqu = (element.xPos - x)*(element.xPos - x) + (element.yPos - y)*(element.yPos - y);


			// Strictly inside the circle. With radius 35 the limit is distSqu < 1225, so a point
			// exactly 35 away fails.
			if(distSqu < radius*radius)
			{
				//check the local map limitations
				if(x<33 || y <33)
				{
					return false;
				}
				if(x>=85 || y>=85)
				{
					return false;
				}

				return true;
			}

			return false;
		}
	}

}
