/*
 * Places a finish flag and finish animation on the road for levels with an end, meaning not
 * Endless, Gold or TimeTrial. Start loads both from Resources and parks them at z = -1000. Once
 * the player is within 250 units of LevelManager's subDistance, Update moves the flag 5 units
 * short of that distance and records the level id, so each level's flag is placed once.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestinationSpawner : MonoBehaviour
{
    private GameObject _destFlag;
    private Transform _playerTrans;
    private bool _spawnDestination;
    private GameObject _finishAnimGO;
    private List<int> _spawnDestinationFlags = new List<int>();

    private void Start()
    {
        this._playerTrans = BikeControlEx.instance.transform;
        GameObject destFlagPrefab = Resources.Load<GameObject>("Model/Map/Destination");
        this._destFlag = UnityEngine.Object.Instantiate<GameObject>(destFlagPrefab);
        this._destFlag.transform.position = new Vector3(0f, 0f, -1000f);
        GameObject finishAnimPrefab = Resources.Load<GameObject>("FinishAnimation");
        this._finishAnimGO = UnityEngine.Object.Instantiate<GameObject>(finishAnimPrefab);
        this._finishAnimGO.transform.position = new Vector3(0f, 2.8f, -1000f);
    }

    private void Update()
    {
        LevelInfo curLevel = LevelManager.instance.curLevel;
        if (curLevel == null)
        {
            return;
        }
        if (curLevel.levelType != LevelType.Endless && curLevel.levelType != LevelType.Gold && curLevel.levelType != LevelType.TimeTrial)
        {
            float subDistance = LevelManager.instance.subDistance;
            // The id list lives as long as this component, so replaying the same level id in this
            // scene does not move the flag again.
            if (!this._spawnDestinationFlags.Contains(curLevel.id))
            {
                // For example, with subDistance 3000 this triggers once the player's z passes
                // 2750, and the flag goes to z 2995.
                if (this._playerTrans.position.z + 250f > subDistance)
                {
                    LevelInfo levelFromGroup = LevelManager.instance.GetLevelFromGroup(curLevel.group + 1);
                    // If the level returned for the next group does not directly follow this id,
                    // the flag turns green and the animation stays parked. Otherwise, or when there
                    // is no next group (the last level), the flag is white and the animation moves
                    // to the flag.
                    if (levelFromGroup != null && levelFromGroup.id - curLevel.id != 1)
                    {
                        this._destFlag.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.green);
                    }
                    else
                    {
                        this._destFlag.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.white);
                        this._finishAnimGO.transform.position = new Vector3(0f, 2.8f, subDistance - 5f);
                    }
                    this._destFlag.transform.localPosition = new Vector3(0f, 6f, subDistance - 5f);
                    this._destFlag.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
                    this._spawnDestination = true;
                    this._spawnDestinationFlags.Add(curLevel.id);
                }
            }
        }
    }
}
