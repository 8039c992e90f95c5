/*
 * Toggles a set of icon tweens and a tip panel. OnShowIcons slides the icons in or out and also
 * hides the panel when closing. OnPressed sets the panel text and toggles the panel for that id.
 * LateUpdate closes everything five seconds after the icons open or after the last press.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowLevelTypeTip : MonoBehaviour
{

    public Text txtDes;

    public UITweener objDes;

    private bool isShowing;

    private bool showIcons;

    private int shownTipId = 0;

    private float shownTime = 0f;

    public UITweener[] icons;

    // Use this for initialization
    void Start()
    {

    }

    public void OnShowIcons()
    {
        SoundManger.instance.PlayClickSound();
        // Closing the icons also closes any open panel.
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
            if (shownTipId == id)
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
        shownTipId = id;
        shownTime = 0f;
    }

    void LateUpdate()
    {
        // The timer runs while the icons are shown, not just while the panel is. Since OnPressed
        // resets it, both stay open until 5 seconds pass without a press.
        if (showIcons)
        {
            shownTime += Time.deltaTime;
            if (shownTime > 5.0f)
            {
                // MoveOut runs even if the panel is already hidden. OnShowIcons then closes the
                // icons, since showIcons is true here, and also plays the click sound.
                objDes.MoveOut(0.0f, true);
                shownTime = 0.0f;
                isShowing = false;

                OnShowIcons();
            }
        }
    }
}
