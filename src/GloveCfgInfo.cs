public class GloveCfgInfo
{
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
    public int price
    {
        get;
        set;
    }
    public string texture
    {
        get;
        set;
    }
}
