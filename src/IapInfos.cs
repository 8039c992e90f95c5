/*
 * Lays out a store window. Start finds its slot objects by name and measures their spacing. It
 * then fills ten numbered IapNode children and the key and life slots with IapInfo records from
 * IapManager. The left slot is shown only when a promotion record exists, and the right slot only
 * when PlayerData says double coin was not bought. Each hidden slot narrows the content and shifts
 * the remaining slots to close the gap. NoDoubleCoinIap and NoPromotionIap apply the same one-slot
 * adjustment later, and gold and diamond labels are rewritten from PlayerData every physics step.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IapInfos : WWindow
{
    public static IapInfos instance
    {
        get
        {
            return TSingletonn<IapInfos>.Instance;
        }
    }

    /// <summary>
    /// Runs once before the first frame; GameObject.Find returns only active objects, so each named
    /// slot must be active then or its field stays null.
    /// </summary>
    private void Start()
    {
        Debug.Log("IapInfos,Start");
        this.leftIap = GameObject.Find("Left_Iap");
        this.rightIap = GameObject.Find("Right_Iap");
        this.midIap = GameObject.Find("MId_IapInfos");
        this.content = GameObject.Find("IapContent");
        this.keyIap = GameObject.Find("motorkey_Iap");
        this.lifeIap = GameObject.Find("motorlife_Iap");
        // World-space gap between the key and life slots; key at x 100 and life at x 300 give 200,
        // and closing one hidden slot moves each side by half of it, 100.
        this.dis = this.lifeIap.transform.position.x - this.keyIap.transform.position.x;
        this.nodeWidth = this.lifeIap.GetComponent<RectTransform>().sizeDelta.x;
        // Includes inactive children; the loop reads indices 1 to 10 and never 0, so at least
        // eleven IapNode components must exist, and IDs 1 to 10 follow hierarchy order.
        IapNode[] iapNodes = base.gameObject.GetComponentsInChildren<IapNode>(true);
        for (int i = 0; i < 10; i++)
        {
            iapNodes[i + 1].Init(IapManager.instance.GetIapInfoFromID(i + 1));
        }
        // Must come after dis and nodeWidth are measured, since every layout shift uses them.
        this.RefreshIapInfos();
    }

    /// <summary>
    /// All moves are relative to current positions and sizes, so each call stacks its offsets on
    /// top of earlier ones.
    /// </summary>
    public void RefreshIapInfos()
    {
        Debug.Log("IapInfos,RefreshIapInfos");
        this.keyIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(IapManager.addKeyID));
        this.lifeIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(IapManager.addLifeId));
        IapInfo promotionIapInfo = IapManager.instance.GetPromotionIapInfo();
        if (promotionIapInfo != null)
        {
            this.leftIap.GetComponent<IapNode>().Init(promotionIapInfo);
            if (PlayerData.instance.haveBuyDoubleCoin)
            {
                if (this.rightIap != null)
                {
                    this.rightIap.SetActive(false);
                }
                // One slot hidden: content narrows by nodeWidth, mid and left move right by half
                // of dis, and key and life move left by the same amount, meeting in the freed
                // space.
                this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.content.GetComponent<RectTransform>().sizeDelta.x - this.nodeWidth, this.content.GetComponent<RectTransform>().sizeDelta.y);
                this.midIap.transform.position = new Vector3(this.midIap.transform.position.x + this.dis / 2f, this.midIap.transform.position.y, this.midIap.transform.position.z);
                this.leftIap.transform.position = new Vector3(this.leftIap.transform.position.x + this.dis / 2f, this.leftIap.transform.position.y, this.leftIap.transform.position.z);
                this.keyIap.transform.position = new Vector3(this.keyIap.transform.position.x - this.dis / 2f, this.keyIap.transform.position.y, this.keyIap.transform.position.z);
                this.lifeIap.transform.position = new Vector3(this.lifeIap.transform.position.x - this.dis / 2f, this.lifeIap.transform.position.y, this.lifeIap.transform.position.z);
            }
            else
            {
                this.rightIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(IapManager.doubleCoinID));
            }
        }
        else
        {
            // No promotion, so the left slot is hidden; whether the right slot also goes decides
            // whether one or two slots' worth is removed.
            if (this.leftIap != null)
            {
                this.leftIap.SetActive(false);
            }
            if (PlayerData.instance.haveBuyDoubleCoin)
            {
                if (this.rightIap != null)
                {
                    this.rightIap.SetActive(false);
                }
                // Two slots hidden: content narrows by twice nodeWidth and key and life move left
                // by the full dis, 200 in the earlier example, while mid stays put.
                this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.content.GetComponent<RectTransform>().sizeDelta.x - 2f * this.nodeWidth, this.content.GetComponent<RectTransform>().sizeDelta.y);
                this.keyIap.transform.position = new Vector3(this.keyIap.transform.position.x - this.dis, this.keyIap.transform.position.y, this.keyIap.transform.position.z);
                this.lifeIap.transform.position = new Vector3(this.lifeIap.transform.position.x - this.dis, this.lifeIap.transform.position.y, this.lifeIap.transform.position.z);
            }
            else
            {
                // Right slot kept: a one-slot gap on the left, so mid, right, key and life all
                // shift left by half of dis.
                this.rightIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(IapManager.doubleCoinID));
                this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.content.GetComponent<RectTransform>().sizeDelta.x - this.nodeWidth, this.content.GetComponent<RectTransform>().sizeDelta.y);
                this.midIap.transform.position = new Vector3(this.midIap.transform.position.x - this.dis / 2f, this.midIap.transform.position.y, this.midIap.transform.position.z);
                this.rightIap.transform.position = new Vector3(this.rightIap.transform.position.x - this.dis / 2f, this.rightIap.transform.position.y, this.rightIap.transform.position.z);
                this.keyIap.transform.position = new Vector3(this.keyIap.transform.position.x - this.dis / 2f, this.keyIap.transform.position.y, this.keyIap.transform.position.z);
                this.lifeIap.transform.position = new Vector3(this.lifeIap.transform.position.x - this.dis / 2f, this.lifeIap.transform.position.y, this.lifeIap.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Hides the right slot and narrows content by one nodeWidth; mid moves right and key and life
    /// move left by half of dis, and the left slot also moves only when it is not null.
    /// </summary>
    public void NoDoubleCoinIap()
    {
        this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.content.GetComponent<RectTransform>().sizeDelta.x - this.nodeWidth, this.content.GetComponent<RectTransform>().sizeDelta.y);
        this.rightIap.SetActive(false);
        if (this.leftIap != null)
        {
            this.midIap.transform.position = new Vector3(this.midIap.transform.position.x + this.dis / 2f, this.midIap.transform.position.y, this.midIap.transform.position.z);
            this.leftIap.transform.position = new Vector3(this.leftIap.transform.position.x + this.dis / 2f, this.leftIap.transform.position.y, this.leftIap.transform.position.z);
            this.keyIap.transform.position = new Vector3(this.keyIap.transform.position.x - this.dis / 2f, this.keyIap.transform.position.y, this.keyIap.transform.position.z);
            this.lifeIap.transform.position = new Vector3(this.lifeIap.transform.position.x - this.dis / 2f, this.lifeIap.transform.position.y, this.lifeIap.transform.position.z);
        }
        else
        {
            this.midIap.transform.position = new Vector3(this.midIap.transform.position.x + this.dis / 2f, this.midIap.transform.position.y, this.midIap.transform.position.z);
            this.keyIap.transform.position = new Vector3(this.keyIap.transform.position.x - this.dis / 2f, this.keyIap.transform.position.y, this.keyIap.transform.position.z);
            this.lifeIap.transform.position = new Vector3(this.lifeIap.transform.position.x - this.dis / 2f, this.lifeIap.transform.position.y, this.lifeIap.transform.position.z);
        }
    }

    /// <summary>
    /// Re-queries the promotion record; if one exists only the left slot is refilled, otherwise it
    /// is hidden and every slot to its right shifts left by half of dis.
    /// </summary>
    public void NoPromotionIap()
    {
        Debug.Log("IapInfos,NoPromotionIap");
        IapInfo promotionIapInfo = IapManager.instance.GetPromotionIapInfo();
        if (promotionIapInfo != null)
        {
            this.leftIap.GetComponent<IapNode>().Init(promotionIapInfo);
        }
        else
        {
            this.leftIap.SetActive(false);
            this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.content.GetComponent<RectTransform>().sizeDelta.x - this.nodeWidth, this.content.GetComponent<RectTransform>().sizeDelta.y);
            this.midIap.transform.position = new Vector3(this.midIap.transform.position.x - this.dis / 2f, this.midIap.transform.position.y, this.midIap.transform.position.z);
            if (this.rightIap != null)
            {
                this.rightIap.transform.position = new Vector3(this.rightIap.transform.position.x - this.dis / 2f, this.rightIap.transform.position.y, this.rightIap.transform.position.z);
            }
            this.keyIap.transform.position = new Vector3(this.keyIap.transform.position.x - this.dis / 2f, this.keyIap.transform.position.y, this.keyIap.transform.position.z);
            this.lifeIap.transform.position = new Vector3(this.lifeIap.transform.position.x - this.dis / 2f, this.lifeIap.transform.position.y, this.lifeIap.transform.position.z);
        }
    }

    /// <summary>
    /// Appending string.Empty converts the integer totals to label text.
    /// </summary>
    private void FixedUpdate()
    {
        this.txtGold.text = PlayerData.instance.gold + string.Empty;
        this.txtDiamond.text = PlayerData.instance.diamond + string.Empty;
    }

    /// <summary>
    /// Plays the click sound, then hands off to the base window's OnDestroy; OnSetActiveFalse does
    /// the same without the sound.
    /// </summary>
    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        base.OnDestroy();
    }

    public void OnSetActiveFalse()
    {
        base.OnDestroy();
    }

    public Text txtGold;

    public Text txtDiamond;

    private GameObject leftIap;

    private GameObject rightIap;

    private GameObject midIap;

    private GameObject content;

    private GameObject keyIap;

    private GameObject lifeIap;

    /// <summary>
    /// All slot shifts use this value or half of it; nodeWidth is the matching per-slot width taken
    /// off the content.
    /// </summary>
    private float dis;

    private float nodeWidth;
}
