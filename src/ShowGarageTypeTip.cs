using UnityEngine;
using UnityEngine.UI;

public class ShowGarageTypeTip : MonoBehaviour {

    public Text txtDes;

    public UITweener objDes;

    private bool isShowing;

    private int temp = 0;

    private float leftTime = 0f;

	// Use this for initialization
	void Start () {
	    
	}

    public void OnPressed(int id)
    {
        SoundManger.instance.PlayClickSound();
        txtDes.text = Language.instance.GetText(id);
        if(isShowing)
        {
            if(temp == id)
            {
                isShowing = false;
                objDes.MoveOut(0.0f, true);
            }
        }else
        {
            isShowing = true;
            objDes.MoveIn(0.1f, true, true);
        }
        temp = id;
        leftTime = 0f;
    }

    void LateUpdate(){
        if(isShowing)
        {
            leftTime += Time.deltaTime;
            if(leftTime > 3.0f)
            {
                objDes.MoveOut(0.0f, true);
                leftTime = 0.0f;
                isShowing = false;
            }
        }
    }
}
