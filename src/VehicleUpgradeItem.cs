/*
 * Shows one upgrade attribute's gold cost and level-up button, or a max marker in their place when
 * info is null.
 */
using UnityEngine;

public class VehicleUpgradeItem : MonoBehaviour {

    public UnityEngine.UI.Text txtConsume;
    public GameObject btnLevelUp;
    public GameObject upArrow;
    public GameObject textMax;

    public GameObject levelUpTip;
    // Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void SetLevelUpInfo(VehicleLevelUpInfo info, int attrIndex)
    {
        if (info != null)
        {
            // consumeGold holds one cost per attribute, and attrIndex selects this item's cost.
            txtConsume.text = info.consumeGold[attrIndex] + "";
            upArrow.SetActive(true);
            textMax.SetActive(false);
            btnLevelUp.SetActive(true);

            // The tip shows only when the player's gold covers the cost; for example, 500 gold
            // against a cost of 300 shows it.
            levelUpTip.SetActive(PlayerData.instance.gold >= info.consumeGold[attrIndex]);
        }
        else
        {
            // Null info hides the arrow, button and tip and shows the max marker.
            upArrow.SetActive(false);
            textMax.SetActive(true);
            btnLevelUp.SetActive(false);
            levelUpTip.SetActive(false);
        }
    }
}
