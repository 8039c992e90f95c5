/*
 * Shows one vehicle attribute as two sliders, both scaled against the highest value of that
 * attribute across all vehicles.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEnergyBar : MonoBehaviour {

    public Text txtCurVal;
    public Text txtDesc;
    public Slider graySlider, greenSlider;
    private float curVal;
    void Awake()
    {
       
    }

    public void Show(int curLevel, float initVal, float maxVal, int maxLevel,int whichVehicleAttr, bool isUPAttri=false)
    {
        var maxAttr = VehicleManager.instance.GetMaxAttributeFromALL(whichVehicleAttr);

        // Linear by level: initVal 10, maxVal 30, maxLevel 5 and curLevel 2 give 10 + 2*20/5 = 18.
        // maxLevel must not be zero.
        curVal = initVal + curLevel * (maxVal - initVal) / maxLevel;

        // Gray marks this vehicle's ceiling and green its current value; with maxAttr 40, values
        // of 30 and 18 read 0.75 and 0.45.
        graySlider.value = maxVal / maxAttr;

        greenSlider.value =curVal/maxAttr;

        txtCurVal.text = string.Empty+Mathf.CeilToInt(curVal);

        txtDesc.text = string.Empty+Mathf.CeilToInt( maxVal);

        if (isUPAttri)
        {
            PlayUPAttr();
            txtCurVal.color = new Color(0, 1, 0);
        }
        else
        {
            txtCurVal.color = new Color(254.0f / 255.0f, 178.0f / 255.0f, 1.0f / 255.0f);
        }
    }

    private void PlayUPAttr()
    {
        // Grows the label to 1.2 times over 0.3 seconds; PlayUPAttrEnd then sets it back to scale
        // 1 and restores the amber color.
        iTween.ScaleTo(txtCurVal.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.3f, "oncomplete", "PlayUPAttrEnd", "oncompletetarget", gameObject));
    }


    private void PlayUPAttrEnd()
    {
        txtCurVal.transform.localScale = new Vector3(1f, 1f, 1f);
        txtCurVal.color=new Color(254.0f/255.0f,178.0f/255.0f,1.0f/255.0f);
    }
}
