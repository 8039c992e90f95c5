/*
 * In Awake, fills the sibling Text with Language's string for id; a Text component must be
 * present.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextId : MonoBehaviour {

	public int id;

	private Text _text;

	void Awake()
    {
		_text = GetComponent<Text>();
		_text.text = Language.instance.GetText(id);
	}


	// Use this for initialization
	void Start () {
	}

	
	// Update is called once per frame
	void Update () {
	
	}
}
