/*
 * Settings shared by the whole game.
 */
public class GlobalSettings
{
    public static readonly GlobalSettings instance = new GlobalSettings();

    public float soundVolume = 1f;
}
