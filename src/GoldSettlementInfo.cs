/// <summary>
/// A row of the gold settlement table: an id, a name and a float coefficient.
/// </summary>
public class GoldSettlementInfo {
    public int id
    {
        get;
        set;
    }
    public string name
    {
        get;
        set;
    }
    public float coefficient
    {
        get;
        set;
    }
}
