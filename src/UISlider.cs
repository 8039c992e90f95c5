/*
 * Builds a row of indicator dots by cloning the first Image in imgPoints, and highlights one of
 * them. Start takes the count either from the vehicle list or from the last group in the
 * CommonLevel config divided by 10. SetIndex then swaps sprites so only the selected dot uses
 * pointSprites[0].
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UISlider : MonoBehaviour {

    enum PointType
    {
        Bike    = 0,
        Level = 1,
    }
    public Sprite[] pointSprites;
    public Image[] imgPoints;
    int _index = 0;
    public int type = (int)PointType.Bike;

    void Awake()
    {
    }
	
	// Use this for initialization
	void Start () 
    {
        if (type == (int)PointType.Bike)
        {
            SetPoints(VehicleManager.instance._vehicleInfos.Count);
        }
        else if (type == (int)PointType.Level)
        {
            List<LevelInfo> levelInfos = Utils.LoadXML<LevelInfo>("Cfg/CommonLevel");
            // Integer division: a last group of 35 gives 3 dots.
            SetPoints(levelInfos[levelInfos.Count - 1].group / 10);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void SetPoints(int count)
    {
        Image templatePoint = imgPoints[0];
        // The template is dropped from the array, so SetIndex only touches the clones.
        imgPoints = new Image[count];
        for (int i = 0; i < count; i++)
        {
            Image newPoint = Object.Instantiate(templatePoint);
            newPoint.transform.parent = transform;
            // Dots are spaced 70 units apart around the template's x. With count 4, i - count/2
            // runs -2..1, giving offsets -140, -70, 0 and 70.
            newPoint.rectTransform.anchoredPosition3D = new Vector3(templatePoint.rectTransform.anchoredPosition3D.x + (i  - count/2)*70, templatePoint.rectTransform.anchoredPosition3D.y, 0);
            newPoint.rectTransform.localScale = Vector3.one;
            newPoint.gameObject.SetActive(true);
            imgPoints[i] = newPoint;
        }

        SetIndex(_index);
    }

    public void SetIndex(int idx)
    {
        _index = idx;
        for (int i = 0; i < imgPoints.Length; i++)
        {
            // An idx outside 0..Length-1 leaves every dot on pointSprites[1].
            imgPoints[i].sprite = i == idx ? pointSprites[0] : pointSprites[1];
        }
    }
}
