/*
 * One row of the bike level-up table (Cfg/VehicleLevelUp): the gold it costs to raise each
 * attribute of bike id to level.
 */
public class VehicleLevelUpInfo
{
    public int id;
    public int level;
    public int[] consumeGold = new int[3];
}
