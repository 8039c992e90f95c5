using UnityEngine;
using UnityEngine.UI;

public class ShowLevelTypeTip : MonoBehaviour
{

    public Text txtDes;

    public UITweener objDes;

    private bool isShowing;

    private bool showIcons;

    private int temp = 0;

    private float leftTime = 0f;

    public UITweener[] icons;

    // Use this for initialization
    void Start()
    {

    }

    public void OnShowIcons()
    {
        SoundManger.instance.PlayClickSound();
        if (showIcons)
        {
            foreach (UITweener tween in icons)
            {
                tween.MoveOut(0f, true);
            }
            showIcons = false;
            if (isShowing)
            {
                isShowing = false;
                objDes.MoveOut(0.0f, true);
            }
        }
        else
        {
            foreach (UITweener tween in icons)
            {
                tween.MoveIn(0.1f, true, true);
            }
            showIcons = true;
        }

    }

    public void OnPressed(int id)
    {
        SoundManger.instance.PlayClickSound();
        txtDes.text = Language.instance.GetText(id);
        if (isShowing)
        {
            if (temp == id)
            {
                isShowing = false;
                objDes.MoveOut(0.0f, true);
            }
        }
        else
        {
            isShowing = true;
            objDes.MoveIn(0.1f, true, true);
        }
        temp = id;
        leftTime = 0f;
    }

    void LateUpdate()
    {
        if (showIcons)
        {
            leftTime += Time.deltaTime;
            if (leftTime > 5.0f)
            {
                objDes.MoveOut(0.0f, true);
                leftTime = 0.0f;
                isShowing = false;

                OnShowIcons();
            }
        }
    }
}
