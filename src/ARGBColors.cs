/*
 * Named colour constants built from explicit red, green and blue components rather than taken from
 * the library's predefined colours. Each field is a static readonly System.Drawing.Color created
 * once, when the class is first used. The three-argument FromArgb sets alpha to 255, so every
 * entry is fully opaque except Transparent, which uses the four-argument form with alpha first.
 * Because these values come from FromArgb they are not named colours. Comparing one with a library
 * colour such as System.Drawing.Color.White through == or Equals therefore gives false even when
 * the components match, so compare ToArgb() values instead.
 */
using SysDrw = System.Drawing;

/// <summary>
/// Holds only static fields, so nothing needs an instance. The fields are readonly and cannot be
/// reassigned, and reading one yields a copy of the struct.
/// </summary>
public class ARGBColors
{
	public static readonly SysDrw.Color AliceBlue = SysDrw.Color.FromArgb( 240, 248, 255 );  
	public static readonly SysDrw.Color AntiqueWhite = SysDrw.Color.FromArgb( 250, 235, 215 );  
	public static readonly SysDrw.Color Beige = SysDrw.Color.FromArgb( 245, 245, 220 );  
	public static readonly SysDrw.Color DarkGray = SysDrw.Color.FromArgb( 169, 169, 169 );  
	public static readonly SysDrw.Color FloralWhite = SysDrw.Color.FromArgb( 255, 250, 240 );  
	public static readonly SysDrw.Color Lavender = SysDrw.Color.FromArgb( 230, 230, 250 );  
	public static readonly SysDrw.Color LightBlue = SysDrw.Color.FromArgb( 173, 216, 230 );  
	public static readonly SysDrw.Color Aquamarine = SysDrw.Color.FromArgb( 127, 255, 212 );  
	/// <summary>
	/// Black and White sit at the two ends of the component range 0 to 255. FromArgb throws
	/// ArgumentException for any component outside that range, so an entry typed with a larger
	/// value makes the first use of this class fail.
	/// </summary>
	public static readonly SysDrw.Color Black = SysDrw.Color.FromArgb( 0, 0, 0 );  
	public static readonly SysDrw.Color Blue = SysDrw.Color.FromArgb( 0, 0, 255 );  
	public static readonly SysDrw.Color Brown = SysDrw.Color.FromArgb( 165, 42, 42 );  
	public static readonly SysDrw.Color Chocolate = SysDrw.Color.FromArgb( 210, 105, 30 );  
	public static readonly SysDrw.Color DarkBlue = SysDrw.Color.FromArgb( 0, 0, 139 );  
	public static readonly SysDrw.Color DarkGoldenrod = SysDrw.Color.FromArgb( 184, 134, 11 );  
	public static readonly SysDrw.Color DarkGreen = SysDrw.Color.FromArgb( 0, 100, 0 );  
	public static readonly SysDrw.Color DarkRed = SysDrw.Color.FromArgb( 139, 0, 0 );  
	public static readonly SysDrw.Color DimGray = SysDrw.Color.FromArgb( 105, 105, 105 );  
	public static readonly SysDrw.Color Fuchsia = SysDrw.Color.FromArgb( 255, 0, 255 );  
	public static readonly SysDrw.Color Gainsboro = SysDrw.Color.FromArgb( 220, 220, 220 );  
	public static readonly SysDrw.Color Gold = SysDrw.Color.FromArgb( 255, 215, 0 );  
	public static readonly SysDrw.Color Goldenrod = SysDrw.Color.FromArgb( 218, 165, 32 );  
	public static readonly SysDrw.Color Gray = SysDrw.Color.FromArgb( 190, 190, 190 );  
	public static readonly SysDrw.Color Green = SysDrw.Color.FromArgb( 0, 128, 0 );  
	public static readonly SysDrw.Color Chartreuse = SysDrw.Color.FromArgb( 153, 255, 0 );  
	public static readonly SysDrw.Color LightGoldenrodYellow = SysDrw.Color.FromArgb( 250, 250, 210 );  
	public static readonly SysDrw.Color LightGray = SysDrw.Color.FromArgb( 211, 211, 211 );  
	public static readonly SysDrw.Color LightSlateGray = SysDrw.Color.FromArgb( 119, 136, 153 );  
	public static readonly SysDrw.Color LightYellow = SysDrw.Color.FromArgb( 255, 255, 224 );  
	public static readonly SysDrw.Color Lime = SysDrw.Color.FromArgb( 0, 255, 0 );  
	public static readonly SysDrw.Color LightGreen = SysDrw.Color.FromArgb( 144, 238, 144 );	
	public static readonly SysDrw.Color LimeGreen = SysDrw.Color.FromArgb( 144, 238, 144 );  
	public static readonly SysDrw.Color Orange = SysDrw.Color.FromArgb( 255, 165, 0 );  
	public static readonly SysDrw.Color OrangeRed = SysDrw.Color.FromArgb( 255, 69, 0 );  
	public static readonly SysDrw.Color Purple = SysDrw.Color.FromArgb( 128, 0, 128 );  
	public static readonly SysDrw.Color Red = SysDrw.Color.FromArgb( 255, 0, 0 );  
	public static readonly SysDrw.Color Silver = SysDrw.Color.FromArgb( 192, 192, 192 );
	public static readonly SysDrw.Color SteelBlue = SysDrw.Color.FromArgb( 70, 130, 180 );  
	/// <summary>
	/// Alpha 0 with white components gives a fully see-through colour, yet ToArgb() returns
	/// 16777215 rather than 0 because the RGB bytes are still set.
	/// </summary>
	public static readonly SysDrw.Color Transparent = SysDrw.Color.FromArgb( 0, 255, 255, 255 );  
	public static readonly SysDrw.Color Wheat = SysDrw.Color.FromArgb( 245, 222, 179 );  
	public static readonly SysDrw.Color White = SysDrw.Color.FromArgb( 255, 255, 255 );  
	public static readonly SysDrw.Color WhiteSmoke = SysDrw.Color.FromArgb( 245, 245, 245 );  
	public static readonly SysDrw.Color Yellow = SysDrw.Color.FromArgb( 255, 255, 0 );  
	public static readonly SysDrw.Color Honeydew = SysDrw.Color.FromArgb( 240, 255, 240 );  
	public static readonly SysDrw.Color GreenYellow = SysDrw.Color.FromArgb( 173, 255, 47 );  	
}
