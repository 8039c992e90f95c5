/*
 * Pressing A unlocks the level number set in the inspector through PlayerData.
 */
using UnityEngine;

public class DevCommond : MonoBehaviour
{
	private void Start()
	{
	}

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            PlayerData.instance.UnlockLevel(this.level);
        }
    }

    public int level;
}
