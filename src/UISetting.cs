/*
 * Settings window with a main page and an operation page. Start copies GameStateManager's
 * controller type, sound and music flags into the UI. Touch/gravity toggles set the controller
 * type, and OnSelect commits the choice and returns to the main page. The sound and music buttons
 * flip their flags, and the music button also stops or restarts music.
 */
using UnityEngine;using UnityEngine.UI;using UnityEngine.SceneManagement;

public class UISetting : WWindow
{    
    public GameObject mainPage;
    public GameObject oprationPage;
    public Toggle    touch;
    public Toggle    gravity;
    public Sprite[] operationTypeSprites;
    public Sprite[] operationPreviewSprites;
    public Image     operationIcon;
    public Image     operationPreview;
    public Text    txtSound;
    public Text    txtMusic;
    public Text    operationTxt;

    void Start()
    {
        // The ControllerType value indexes the sprite arrays, so their order must follow the enum.
        operationIcon.sprite = operationTypeSprites[(int)GameStateManager.controllerType];
        txtSound.text = GameStateManager.enableSound ? "ON" : "OFF";
        txtMusic.text = GameStateManager.enableMusic ? "ON" : "OFF";
        if (GameStateManager.controllerType == ControllerType.Touch)
        {
            touch.isOn = true;
            gravity.isOn = false;
        }
        else
        {
            touch.isOn = false;
            gravity.isOn = true;
        }
        // Syncs the preview image and text with the toggles on open. It also plays a click sound
        // and writes controllerType.
        OnChangeTouchType(true);
    }

    void Update()
    {
    }

    public void OnClickOperation()
    {
        SoundManger.instance.PlayClickSound();
        mainPage.SetActive(false);
        oprationPage.SetActive(true);
    }

    /// <summary>
    /// The type comes from touch.isOn alone; val is only logged. The assignment runs after both
    /// branches, because only the line above it belongs to the else.
    /// </summary>
    public void OnChangeTouchType(bool val)
    {
        SoundManger.instance.PlayClickSound();
        Debug.Log("touchtype:" + val.ToString());
        ControllerType type = ControllerType.Touch;
        if (touch.isOn)
            type = ControllerType.Touch;
        else
            type = ControllerType.GSensor;
            GameStateManager.controllerType = type;

        operationPreview.sprite = operationPreviewSprites[(int)GameStateManager.controllerType];
        // Picks one of two localized texts depending on whether the type is Touch.
        operationTxt.text = GameStateManager.controllerType != ControllerType.Touch ? Language.instance.GetText(55) : Language.instance.GetText(56);
    }

    public void OnSelect()
    {
        SoundManger.instance.PlayClickSound();
        ControllerType type = ControllerType.Touch;
        if (touch.isOn)
            type = ControllerType.Touch;
        else
            type = ControllerType.GSensor;
        GameStateManager.controllerType = type;
        mainPage.SetActive(true);
        oprationPage.SetActive(false);
        operationIcon.sprite = operationTypeSprites[(int)GameStateManager.controllerType];
    }

    public void OnToggleSound()
    {
        SoundManger.instance.PlayClickSound();
        GameStateManager.enableSound = !GameStateManager.enableSound;
        txtSound.text = GameStateManager.enableSound ? "ON" : "OFF";
    }

    public void OnToggleMusic()
    {
        SoundManger.instance.PlayClickSound();
        GameStateManager.enableMusic = !GameStateManager.enableMusic;
        txtMusic.text = GameStateManager.enableMusic ? "ON" : "OFF";
        // Turning music off stops both tracks. Turning it on plays the garage music in the
        // "StartGarage" scene and the level music in any other scene.
        if (GameStateManager.enableMusic == false)
        {
            MusicManager.instance.StopMusic();
            MusicManager.instance.StopLevelMusic();
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "StartGarage")
                MusicManager.instance.PlayMusic();
            else
                MusicManager.instance.PlayLevelMusic();
        }
    }

    public void OnExit()
    {        
        SoundManger.instance.PlayClickSound();

        // Shows the HUD native view once and clears the flag so later exits skip it.
        if (PlayerData.instance.hudShowNative)
        {
            PlayerData.instance.hudShowNative = false;
            HUD.instance.ShowNative();
        }
        

        OnDestroy();        
    }
}
