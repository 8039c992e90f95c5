/// <summary>
/// Compile-time constants for a 720 by 1280 screen size and a font size of 16.
/// </summary>
public class Constants
{
	public const int ScreenWidth = 720;
	public const int ScreenHeight = 1280;
	public const int FontSize16 = 16;
}
