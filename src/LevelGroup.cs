/*
 * Fills one page of level nodes and hides the page when it lies past the last configured level.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGroup : MonoBehaviour {

    public int groupIndex = 0;

	// Use this for initialization
	void Start () {

        LevelNode[] levelNodes = this.gameObject.GetComponentsInChildren<LevelNode>(true);
        int startIndex = groupIndex * 10;
        List<LevelInfo> levelInfos = LevelManager.instance.GetGroupLevels(startIndex);
        for (int i = 0; i < levelNodes.Length; i++)
        {
            LevelNode node = levelNodes[i];
            if (i < levelInfos.Count)
            {
                // Group 2 starts at index 20, so its first node gets level number 21. Nodes beyond
                // the returned list are left uninitialized.
                node.Init(startIndex + i + 1, levelInfos[i]);
            }
        }
            List<LevelInfo> commonLevles = Utils.LoadXML<LevelInfo>("Cfg/CommonLevel");
            // Integer division sets the cutoff; e.g. a last group of 35 hides pages with
            // groupIndex 3 or more.
            if (groupIndex >= commonLevles[commonLevles.Count - 1].group / 10)
                transform.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
