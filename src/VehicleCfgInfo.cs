/*
 * One bike of the bike table (Cfg/Vehicle), filled by VehicleManager. The three attribute arrays
 * are indexed by VehicleAttr.
 */
public class VehicleCfgInfo
{
    public int id;
    public string name;
    public float[] startAttr = new float[3];
    public float[] maxAttr = new float[3];
    public int[] maxLevelAttr = new int[3];
    public int gold;
    public int life;
    public int level;
    public string prefab;

    /// <summary>
    /// A newly bought bike of this kind: every attribute at level 0, at its start value.
    /// </summary>
    public VehicleInfo CreateVehicle()
    {
        VehicleInfo vehicle = new VehicleInfo(id);
        for (int i = 0; i < vehicle.attr.Length; i++)
        {
            vehicle.attr[i] = startAttr[i];
        }
        return vehicle;
    }
}
