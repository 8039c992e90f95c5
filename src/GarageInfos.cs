/*
 * Builds the scrolling list of garage cards, one per configured bike or glove, picked by the
 * panel's current tab. It places the cards under the scene object named Content and sizes that
 * container to fit them. A refresh always destroys the previous cards first, so calling it again
 * rebuilds the list from current player data.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class GarageInfos : MonoBehaviour {
    private List<GameObject> _garageItemList = new List<GameObject>();
    public GameObject garageItem;
    private static GarageInfos _instance;
    public static GarageInfos instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    // Use this for initialization
    void Start () {
	}

    /// <summary>
    /// Card ids run from 1 to the count, so each card's id matches a 1-based config id. Example for
    /// content width: with cards 200 wide and 5 items, the width is (200+10)*5+10 = 1060, which
    /// gives a 10-unit gap before each card and after the last.
    /// </summary>
    public void RefreshGarageInfos()
    {
        float itemwidth = garageItem.GetComponent<RectTransform>().sizeDelta.x;
        float itemheight = garageItem.GetComponent<RectTransform>().sizeDelta.y;

        ClearGarageItemList();
        GameObject contentObj = GameObject.Find("Content");

        int itemCnt = 0;
        if(GaragePanel.garagePanelType == GaragePanelType.Bike)
        {
            itemCnt = VehicleManager.instance._vehicleInfos.Count;
        }
        else if(GaragePanel.garagePanelType == GaragePanelType.Glove)
        {
            itemCnt = GloveManager.instance._gloveInfos.Count;
        }
        for (int i = 1; i <= itemCnt; i++)
        {
            GameObject card = GameObject.Instantiate(garageItem);
            card.transform.SetParent(contentObj.transform, false);
            _garageItemList.Add(card);
            GarageNode garageNode = card.GetComponent<GarageNode>();
            garageNode.Init(GaragePanel.garagePanelType, i);
            
        }

        //重设置content大小
        contentObj.GetComponent<RectTransform>().sizeDelta = new Vector2((itemwidth + 10) * itemCnt + 10, itemheight);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame. Replacing the list at once means the new cards
    /// are never mixed with cards still waiting to be removed.
    /// </summary>
    private void ClearGarageItemList()
    {
        for (int i = 0; i < _garageItemList.Count; i++)
        {
            Destroy(_garageItemList[i]);
        }
        _garageItemList = new List<GameObject>();
    }
}
