using UnityEngine;
using System.Linq;

public class RandomSpawner : MonoBehaviour {

    public GameObject[] nodes;

    public int[] probs;

    // Use this for initialization
    void Start () {
        CheckSpawn();
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void CheckSpawn(){
        if (nodes.Length != probs.Length)
        {
            Debug.LogError("Invalid length");
            return;
        }
        for (int i = 0; i < nodes.Length; i++ )
        {
            nodes[i].SetActive(false);
        }
        int index = RandomHelper.RandomIndexByProb(probs.ToList());

        // -1: no node to pick (no nodes, or every probability is zero), so all stay hidden.
        if (index >= 0)
            nodes[index].SetActive(true);
    }
}
