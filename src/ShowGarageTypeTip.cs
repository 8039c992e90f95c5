/*
 * Shows a tip panel with the text for the pressed id. A second press of the same id hides it, and
 * so does three seconds without a press.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowGarageTypeTip : MonoBehaviour {

    public Text txtDes;

    public UITweener objDes;

    private bool isShowing;

    private int shownTipId = 0;

    private float shownTime = 0f;

	// Use this for initialization
	void Start () {
	    
	}

    public void OnPressed(int id)
    {
        SoundManger.instance.PlayClickSound();
        txtDes.text = Language.instance.GetText(id);
        // While the panel is showing, a different id only replaces the text and restarts the
        // timer; the same id hides the panel.
        if(isShowing)
        {
            if(shownTipId == id)
            {
                isShowing = false;
                objDes.MoveOut(0.0f, true);
            }
        }else
        {
            isShowing = true;
            objDes.MoveIn(0.1f, true, true);
        }
        shownTipId = id;
        shownTime = 0f;
    }

    void LateUpdate(){
        if(isShowing)
        {
            shownTime += Time.deltaTime;
            // The timer resets on every press, so the panel stays up for 3 seconds after the last
            // press.
            if(shownTime > 3.0f)
            {
                objDes.MoveOut(0.0f, true);
                shownTime = 0.0f;
                isShowing = false;
            }
        }
    }
}
