/// <summary>
/// A holiday entry read from XML: an id, a title, a begin and end date as strings, and a linked IAP
/// id.
/// </summary>
public class HolidayItem
{
    public int id
    {
        get;
        set;
    }
    public string title
    {
        get;
        set;
    }
    public string beginDate
    {
        get;
        set;
    }
    public string endDate
    {
        get;
        set;
    }
    public int iapID
    {
        get;
        set;
    }
}
