using UnityEngine;
using UnityEngine.UI;

public class UIBackground : MonoBehaviour {

    public bool isActive; // When true, the window begins to darken in

    public float targetAlpha = 0.8f; // Any value from 0 to 1 where 0 is completely transparent and 1 is completely black
    public float damping = 1.8f;

    private Image _image;

    // Use this for initialization
    void Start () {
        _image = gameObject.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update () {
        Color targetColor = _image.color;

        if (isActive)
        {
            //enable Image
            GetComponent<Image>().enabled = true;

            targetColor.a = Mathf.Min(targetAlpha, targetColor.a + (damping * Time.deltaTime));
        }
        else
        {
            targetColor.a = Mathf.Max(0f, targetColor.a - (damping * Time.deltaTime));
            if (targetColor.a == 0)
            {
                GetComponent<Image>().enabled = false;
            }
        }

        _image.color = targetColor;
    }
}
