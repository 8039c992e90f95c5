using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x02000304 RID: 772
public class IapInfos : WWindow
{
    // Token: 0x1700039E RID: 926
    // (get) Token: 0x06000FAE RID: 4014 RVA: 0x000539BB File Offset: 0x00051DBB
    public static IapInfos instance
    {
        get
        {
            return TSingletonn<IapInfos>.Instance;
        }
    }

    // Token: 0x06000FAF RID: 4015 RVA: 0x000539C4 File Offset: 0x00051DC4
    private void Start()
    {
        Debug.Log("IapInfos,Start");
        this.leftIap = GameObject.Find("Left_Iap");
        this.rightIap = GameObject.Find("Right_Iap");
        this.midIap = GameObject.Find("MId_IapInfos");
        this.content = GameObject.Find("IapContent");
        this.keyIap = GameObject.Find("motorkey_Iap");
        this.lifeIap = GameObject.Find("motorlife_Iap");
        this.dis = this.lifeIap.transform.position.x - this.keyIap.transform.position.x;
        this.nodeWidth = this.lifeIap.GetComponent<RectTransform>().sizeDelta.x;
        IapNode[] iapNodes = base.gameObject.GetComponentsInChildren<IapNode>(true);
        for (int i = 0; i < 10; i++)
        {
            iapNodes[i + 1].Init(IapManager.instance.GetIapInfoFromID(i + 1));
        }
        this.RefreshIapInfos();
    }

    // Token: 0x06000FB0 RID: 4016 RVA: 0x00053ADC File Offset: 0x00051EDC
    public void RefreshIapInfos()
    {
        Debug.Log("IapInfos,RefreshIapInfos");
        this.keyIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(23));
        this.lifeIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(24));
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
                this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.content.GetComponent<RectTransform>().sizeDelta.x - this.nodeWidth, this.content.GetComponent<RectTransform>().sizeDelta.y);
                this.midIap.transform.position = new Vector3(this.midIap.transform.position.x + this.dis / 2f, this.midIap.transform.position.y, this.midIap.transform.position.z);
                this.leftIap.transform.position = new Vector3(this.leftIap.transform.position.x + this.dis / 2f, this.leftIap.transform.position.y, this.leftIap.transform.position.z);
                this.keyIap.transform.position = new Vector3(this.keyIap.transform.position.x - this.dis / 2f, this.keyIap.transform.position.y, this.keyIap.transform.position.z);
                this.lifeIap.transform.position = new Vector3(this.lifeIap.transform.position.x - this.dis / 2f, this.lifeIap.transform.position.y, this.lifeIap.transform.position.z);
            }
            else
            {
                this.rightIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(22));
            }
        }
        else
        {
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
                this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.content.GetComponent<RectTransform>().sizeDelta.x - 2f * this.nodeWidth, this.content.GetComponent<RectTransform>().sizeDelta.y);
                this.keyIap.transform.position = new Vector3(this.keyIap.transform.position.x - this.dis, this.keyIap.transform.position.y, this.keyIap.transform.position.z);
                this.lifeIap.transform.position = new Vector3(this.lifeIap.transform.position.x - this.dis, this.lifeIap.transform.position.y, this.lifeIap.transform.position.z);
            }
            else
            {
                this.rightIap.GetComponent<IapNode>().Init(IapManager.instance.GetIapInfoFromID(22));
                this.content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.content.GetComponent<RectTransform>().sizeDelta.x - this.nodeWidth, this.content.GetComponent<RectTransform>().sizeDelta.y);
                this.midIap.transform.position = new Vector3(this.midIap.transform.position.x - this.dis / 2f, this.midIap.transform.position.y, this.midIap.transform.position.z);
                this.rightIap.transform.position = new Vector3(this.rightIap.transform.position.x - this.dis / 2f, this.rightIap.transform.position.y, this.rightIap.transform.position.z);
                this.keyIap.transform.position = new Vector3(this.keyIap.transform.position.x - this.dis / 2f, this.keyIap.transform.position.y, this.keyIap.transform.position.z);
                this.lifeIap.transform.position = new Vector3(this.lifeIap.transform.position.x - this.dis / 2f, this.lifeIap.transform.position.y, this.lifeIap.transform.position.z);
            }
        }
    }

    // Token: 0x06000FB1 RID: 4017 RVA: 0x00054008 File Offset: 0x00052408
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

    // Token: 0x06000FB2 RID: 4018 RVA: 0x00054298 File Offset: 0x00052698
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

    // Token: 0x06000FB3 RID: 4019 RVA: 0x000544F4 File Offset: 0x000528F4
    private void FixedUpdate()
    {
        this.txtGold.text = PlayerData.instance.gold + string.Empty;
        this.txtDiamond.text = PlayerData.instance.diamond + string.Empty;
    }

    // Token: 0x06000FB4 RID: 4020 RVA: 0x00054553 File Offset: 0x00052953
    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        base.OnDestroy();
    }

    // Token: 0x06000FB5 RID: 4021 RVA: 0x00054565 File Offset: 0x00052965
    public void OnSetActiveFalse()
    {
        base.OnDestroy();
    }

    // Token: 0x04001AA2 RID: 6818
    public Text txtGold;

    // Token: 0x04001AA3 RID: 6819
    public Text txtDiamond;

    // Token: 0x04001AA4 RID: 6820
    private GameObject leftIap;

    // Token: 0x04001AA5 RID: 6821
    private GameObject rightIap;

    // Token: 0x04001AA6 RID: 6822
    private GameObject midIap;

    // Token: 0x04001AA7 RID: 6823
    private GameObject content;

    // Token: 0x04001AA8 RID: 6824
    private GameObject keyIap;

    // Token: 0x04001AA9 RID: 6825
    private GameObject lifeIap;

    // Token: 0x04001AAA RID: 6826
    private float dis;

    // Token: 0x04001AAB RID: 6827
    private float nodeWidth;
}
