/*
 * Plain settable data holder of integer and float values for one store entry; IapInfos fetches
 * these from IapManager and passes them to IapNode.Init.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IapInfo
{
    public int id { get; set; }

    public int gold { get; set; }

    public int diamond { get; set; }

    public float price { get; set; }

    public float oldPrice { get; set; }

    public int hot { get; set; }

    public int value { get; set; }

    public int colorbar { get; set; }

    public int noads { get; set; }

    public int addpercent { get; set; }

    public int bikeid { get; set; }
}
