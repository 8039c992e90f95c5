/*
 * Holds the id, mark, gold, level and roadblock values of one special level model record.
 */
using UnityEngine;

public class SpecialLevelModelInfo
{

    public int id { get; set; }
    public int mark { get; set; }
    public int gold { get; set; }
    public int level { get; set; }
    public int roadblock { get; set; }
}
