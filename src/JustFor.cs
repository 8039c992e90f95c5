/*
 * On start, sets PlayerData to very large experience and gold values and 1000 diamonds, unlocks
 * levels 0 to 99 and buys vehicles 1 to 11. Every frame after that it deactivates each object in
 * inVisibles.
 */
using UnityEngine;

public class JustFor : MonoBehaviour
{

	void Start ()
    {
        PlayerData.instance.playerExp = 300000000;
        PlayerData.instance.gold = 900000000;
        PlayerData.instance.diamond = 1000;

        for (int i = 0; i < 100; i++)
        {
            PlayerData.instance.UnlockLevel(i);
        }

        for (int i = 1; i < 12; i++)
        {
            PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(i));
        }
        
    }

    public GameObject[] inVisibles;
    void Update()
    {
        for (int i = 0; i < inVisibles.Length; i++)
        {
            inVisibles[i].SetActive(false);
        }
    }
}
