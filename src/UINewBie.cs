/*
 * Runs a tutorial whose phase lives in _step and is checked every frame in Update against the
 * bike's position and speed. Step 0 waits for z of at least 40 to show the tilt hint. Step 1 waits
 * for z of at least 75. Step 2 waits for speed to round up to 50 km/h or more. Steps 3 and 4 wait
 * for speed to round up to 30 or less, then start the cars, clear the newbie flag and call onEnd.
 * The timed fades in PlayNiceJob and FadeOutTitle read _step when they finish to pick the next
 * hint, so Update must advance the step before starting them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UINewBie : WWindow
{
    /// <summary>
    /// Called when the tutorial finishes in Update, or at the end of PlayAnimation; checked for
    /// null before each call.
    /// </summary>
    public System.Action onEnd;
    public AnimationTools   animationTools;
    public GameObject       rightGO;
    public GameObject       leftGO;
    public GameObject       rightRound;
    public GameObject       leftRound;
    public GameObject       blackMask;
    public Text             nicejobGo;
    public float            waitTime = 1f;

    /// <summary>
    /// Tutorial phase from 0 to 5. Value 4 is step 3 after a collision, and PlayNiceJob puts it
    /// back to 3.
    /// </summary>
    public int              _step;

    public Image            imgTitleTilt;
    public Image            imgTitleSUP;
    public Image            imgTitleSD;
    public Image            imgShouji;
    public Image            imgRQuan;
    public Image            imgLQuan;
    public Image            imgRLine;
    public Image            imgLLine;
    public Image            imgRTxt;
    public Image            imgLTxt;
    public Sprite[]         imgSprites;

    /// <summary>
    /// haveColor flips on each PlayColor tick. The two counters count ticks of PlayNiceJob (10) and
    /// FadeOutTitle (20) and reset when they hit zero. They are shared fields, so overlapping fades
    /// decrement the same count.
    /// </summary>
    bool                    haveColor = false;
    int                     _fadeoutTime = 10;
    int                     _titleFadeoutTime = 20;

    public static UINewBie instance
    {
        get { return TSingletonn<UINewBie>.Instance; }
    }

    void Start()
    {
        GameStateManager.state = GameState.Running;
    }

    /// <summary>
    /// A collision matters only in step 1 or step 3; other steps ignore it. In step 3 it moves to
    /// step 4, so the PlayNiceJob that follows returns to step 3 instead of running the step-3
    /// branch that swaps hints and spawns cars.
    /// </summary>
    public void HiteModelCar()
    {
        if (_step==1)
        {
            BikeControlEx.instance.moveSpeed = 8;
            GameStateManager.state = GameState.Running;
            ShowNiceJobWithStr("Try Again!",1,0.1f);
        }
        else if (_step == 3)
        {
            _step = 4;
            BikeControlEx.instance.moveSpeed = 14;
            GameStateManager.state = GameState.Running;
            ShowNiceJobWithStr("Try Again!", 1, 0.1f);
        }
    }
    
    /// <summary>
    /// Reveals the right hint and then the left hint, eight waitTime units in total. With waitTime
    /// 1: right ring at 1s, right hint at 3s, left ring at 4s, left hint at 6s, panel hidden and
    /// newbie flag cleared at 8s.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        yield return new WaitForSeconds(waitTime);
        rightRound.SetActive(true);
        animationTools.Trigger("Step3");

        yield return new WaitForSeconds(waitTime * 2);

        rightGO.SetActive(true);
        rightRound.SetActive(false);

        yield return new WaitForSeconds(waitTime);
        leftRound.SetActive(true);
        animationTools.Trigger("Step4");

        yield return new WaitForSeconds(waitTime * 2);
        leftGO.SetActive(true);
        leftRound.SetActive(false);

        yield return new WaitForSeconds(waitTime * 2);
        gameObject.SetActive(false);
        PlayerData.instance.newBie = false;

        if (onEnd != null)
            onEnd();
    }

    void Update()
    {
        if (_step == 0)
        {
            Vector3 pos = BikeControlEx.instance.transform.position;
            if (pos.z >= 40)
            {
                imgTitleTilt.gameObject.SetActive(true);
                imgShouji.gameObject.SetActive(true);
                // Starts the sprite blinking every 0.6s. It runs through steps 2 and 3 and is
                // cancelled when step 5 is reached.
                InvokeRepeating("PlayColor", 0f, 0.6f);
                _step = 1;
            }
        }
        else if (_step == 1)
        {
            float pos = BikeControlEx.instance.transform.position.z;
            if (pos >= 75)
            {
                imgShouji.gameObject.SetActive(false);
                ShowNiceJobWithStr("Nice Job!", 1, 0.1f);
                Umeng.Analytics.Event("NewBie", "First");
                _step = 2;
                // _step is already 2 here, so when the fade finishes it reveals the speed-up
                // title.
                StartCoroutine(FadeOutTitle(imgTitleTilt, 0.1f, true));
                animationTools.Trigger("Step3");

            }
        }
        else if (_step == 2)
        {
            float speedKmh = BikeControlEx.instance.speedKmh;
            // Rounding up means 49.1 km/h already counts as 50.
            float ceiling = Mathf.CeilToInt(speedKmh);
            if (ceiling >= 50)
            {
                ShowNiceJobWithStr("Nice Job!", 1, 0.1f);
                _step = 3;
                StartCoroutine(FadeOutTitle(imgTitleSUP, 0.1f, true));
                Umeng.Analytics.Event("NewBie", "Second");
                animationTools.Trigger("Step4");

            }
        }
        else if (_step == 3 || _step == 4)
        {
            float speedKmh = BikeControlEx.instance.speedKmh;
            float ceiling = Mathf.CeilToInt(speedKmh);
            // After rounding up, 30.0 passes but 30.4 becomes 31 and does not.
            if (ceiling <=30)
            {
                LevelManager.instance.PlayCar();

                Umeng.Analytics.Event("NewBie", "Third");
                _step = 5;
                CancelInvoke("PlayColor");
                StartCoroutine(FadeOutTitle(imgTitleSD, 0.1f, true));
                ShowNiceJobWithStr("Nice Job !\nLet's  Go ! !", 3, 0.2f);
                leftGO.SetActive(false);
                blackMask.SetActive(false);
                PlayerData.instance.newBie = false;
                PlayerData.instance.newBieBuyMotor = true;
                if (onEnd != null)
                    onEnd();
                // Calls the window's OnDestroy directly once the tutorial is done. _step is now 5,
                // which no branch handles, so Update stops acting.
                OnDestroy();
            }
        }
        // Pressing Z jumps to step 1 with the right hint shown, and hides the tilt title and phone
        // image.
        if (Input.GetKeyDown(KeyCode.Z)) {
            _step = 1;
            animationTools.Trigger("Step3");
            rightGO.SetActive(true);
            imgTitleTilt.gameObject.SetActive(false);
            imgShouji.gameObject.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.X)) {
            
        }
    }

    public void PlayPressTip()
    {
        // Calls PlayTxtPress by name every 0.1s, starting after 1s.
        InvokeRepeating("PlayTxtPress", 1, 0.1f);
    }

    /// <summary>
    /// The text starts its fade after lateTime and then ticks every repeatRate. With (1, 0.1), nine
    /// ticks lower alpha by 0.1 each, and the tenth tick at about 1.9s hides the text.
    /// </summary>
    void ShowNiceJobWithStr(string str, float lateTime, float repeatRate)
    {
        nicejobGo.gameObject.SetActive(true);
        nicejobGo.text = str;
        InvokeRepeating("PlayNiceJob", lateTime, repeatRate);
    }

    public void PlayNiceJob()
    {
        _fadeoutTime--;
        if (_fadeoutTime == 0)
        {
            nicejobGo.gameObject.SetActive(false);
            CancelInvoke("PlayNiceJob");
            // Restoring the count and full alpha lets the next ShowNiceJobWithStr start fresh.
            _fadeoutTime = 10;
            Color c = nicejobGo.color;
            c.a = 1;
            nicejobGo.color = c;
            // After the text hides: step 2 shows tilt mode and the right hint, step 3 swaps to the
            // left hint and shows the tutorial cars, and step 4 only returns to 3 so the slow-down
            // check continues.
            if (_step == 2)
            {
                HUD.instance.tiltMode.SetActive(true);
                rightGO.SetActive(true);
            }
            else if (_step == 3)
            {
                rightGO.SetActive(false);
                leftGO.SetActive(true);
                LevelManager.instance.ShowCarsNewBieStep();
            }
            else if (_step == 4)
            {
                _step = 3;
            }
        }
        else
        {
            Color c = nicejobGo.color;
            c.a = Mathf.MoveTowards(c.a, 0, 0.1f);
            nicejobGo.color = c;
        }
    }

    /// <summary>
    /// Lowers alpha by 0.05 on each of 19 ticks, waiting waitTime between ticks. On the 20th tick
    /// it hides the title and shows the next one based on _step. With 0.1s this takes about 1.9s.
    /// </summary>
    IEnumerator FadeOutTitle(Image imgTitle, float waitTime, bool ignoreTimeScale)
    {
        while (true)
        {
            _titleFadeoutTime--;
            if (_titleFadeoutTime == 0)
            {
                _titleFadeoutTime = 20;
                imgTitle.gameObject.SetActive(false);
                if (_step == 2)
                    imgTitleSUP.gameObject.SetActive(true);
                else if (_step == 3 || _step == 4)
                    imgTitleSD.gameObject.SetActive(true);
                yield break;
            }
            else
            {
                Color c = imgTitle.color;
                c.a = Mathf.MoveTowards(c.a, 0, 0.05f);
                imgTitle.color = c;
                if (ignoreTimeScale)
                {
                    // Polling real time keeps the fade running when Time.timeScale is 0, where
                    // WaitForSeconds would stall.
                    float startTime = Time.realtimeSinceStartup;
                    while (Time.realtimeSinceStartup < startTime + waitTime)
                        yield return null;
                }
                else
                {
                    yield return new WaitForSeconds(waitTime);
                }
            }
        }
    }

    /// <summary>
    /// Alternates the right-hand sprites in step 2 and the left-hand sprites in step 3. In other
    /// steps it only flips haveColor.
    /// </summary>
    public void PlayColor()
    {
        if(_step==2)
        {
            imgRQuan.sprite = haveColor ? imgSprites[5] : imgSprites[4];
            imgRLine.sprite = haveColor ? imgSprites[8] : imgSprites[7];
            imgRTxt.sprite = haveColor ? imgSprites[12] : imgSprites[11];
        }
        else if(_step == 3)
        {
            imgLQuan.sprite = haveColor ? imgSprites[6] : imgSprites[4];
            imgLLine.sprite = haveColor ? imgSprites[10] : imgSprites[9];
            imgLTxt.sprite = haveColor ? imgSprites[13] : imgSprites[14];
        }
        haveColor = !haveColor;
    }

    void OnClose()
    {
        OnDestroy();
    }

    public void OnClickForward()
    {
        
    }	

    public void OnClickBack()
    {
        
    }
}
