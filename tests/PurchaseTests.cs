// Purchases: the shop window, the offer windows and the purchase flow on the billing stand-in, from the
// buttons and MainPanel's start to PlayerData, PlayerPrefs and the windows shown.
using System;
using System.IO;
using System.Reflection;
using ClientCore;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PurchaseTests : GameTest, IDisposable
{
    // A store that takes the money: every purchase succeeds and is consumed (tests only).
    class PayingClient : IBillingClient
    {
        public bool IsConnected { get; private set; }

        public void Connect()
        {
            IsConnected = true;
            AndroidInAppPurchaseManager.Report(BillingEvent.BillingSetupFinished, new BillingResult(BillingResult.OK, "Setup successful.", null));
        }

        public void Purchase(string sku)
        {
            AndroidInAppPurchaseManager.Report(BillingEvent.ProductPurchased, new BillingResult(BillingResult.OK, "Paid.", new GooglePurchaseTemplate { SKU = sku }));
        }

        public void Consume(string sku)
        {
            AndroidInAppPurchaseManager.Report(BillingEvent.ProductConsumed, new BillingResult(BillingResult.OK, "Consumed.", new GooglePurchaseTemplate { SKU = sku }));
        }

        public void RetrieveProducDetails()
        {
            AndroidInAppPurchaseManager.Report(BillingEvent.RetrieveProducsFinished, new BillingResult(BillingResult.OK, "No purchases.", null));
        }
    }

    public PurchaseTests()
    {
        ResetStore();
    }

    public void Dispose()
    {
        ResetStore();
    }

    // A new start of the store plugin: the unpaid store, no listeners left by earlier worlds.
    protected static void ResetStore()
    {
        AndroidInAppPurchaseManager.Client = new UnpaidClient();
        foreach (string name in new[] { "ActionBillingSetupFinished", "ActionProductPurchased", "ActionProductConsumed", "ActionRetrieveProducsFinished" })
        {
            typeof(AndroidInAppPurchaseManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
    }

    // Gives every unset object field the class itself declares an object of its own under the
    // component, holding what the prefab would have put there.
    protected static void Fill(Component owner)
    {
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            object value = field.GetValue(owner);
            if (value != null && (!(value is UnityEngine.Object o) || o != null))
            {
                continue;
            }
            if (field.FieldType == typeof(Sprite[]))
            {
                field.SetValue(owner, new Sprite[12]);
                continue;
            }
            if (field.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(field.FieldType))
            {
                continue;
            }
            GameObject child = new GameObject(field.Name);
            child.transform.SetParent(owner.transform);
            if (!typeof(Graphic).IsAssignableFrom(field.FieldType))
            {
                child.AddComponent<Image>();
            }
            if (field.FieldType == typeof(GameObject))
            {
                child.AddComponent<Button>();
                child.AddComponent<Animator>();
                field.SetValue(owner, child);
            }
            else
            {
                field.SetValue(owner, child.AddComponent(field.FieldType));
            }
        }
    }

    // The window prefab with its panel and the panel's parts.
    protected static T Window<T>(string name) where T : Component
    {
        T panel = WindowPrefab<T>(name);
        Fill(panel);
        return panel;
    }

    // The shop window prefab: the promotion (left), ten packs, double coin (right), key and life.
    protected static void ShopPrefab()
    {
        IapInfos shop = Window<IapInfos>("IapWindowPanel");
        if (shop.transform.childCount > 2)
        {
            return;
        }
        GameObject mid = null;
        foreach (string name in new[] { "Left_Iap", "MId_IapInfos", "Right_Iap", "motorkey_Iap", "motorlife_Iap", "IapContent" })
        {
            GameObject part = new GameObject(name);
            part.transform.SetParent(shop.transform);
            part.AddComponent<RectTransform>();
            if (name == "MId_IapInfos")
            {
                mid = part;
            }
            else if (name != "IapContent")
            {
                Fill(part.AddComponent<IapNode>());
            }
        }
        for (int i = 1; i <= 10; i++)
        {
            GameObject node = new GameObject("Iap" + i);
            node.transform.SetParent(mid.transform);
            Fill(node.AddComponent<IapNode>());
        }
    }

    protected static void OfferPrefabs()
    {
        Window<UICommonWnd>("PayBackWindowPanel");
        Window<UISpeciaIapPanel>("SpecialIapPanel").effectObj.SetActive(false);
        Window<UINoviceIapPanel>("NoviceIapPanel");
        Window<IapRecommend>("RecommenIapPanel");
        Window<IapGoldPackage>("GoldPackagePanel");
        Window<UIChristmasPanel>("ChristmasPanel");
        Window<UIShowBikeWnd>("ShowBike");
        Window<UITryBikeFreeWnd>("TryBikeFreeWindowPanel");
    }

    // The garage scene with its window root and the purchase windows' prefabs.
    protected static void Garage()
    {
        StartGarage();
        WindowRoot();
        ShopPrefab();
        OfferPrefabs();
        UIController.controlState = UIControlState.Main;
    }

    // The menu's MainPanel as the StartGarage scene holds it; its Start runs on the next frame.
    protected static MainPanel MenuPanel()
    {
        GameObject go = new GameObject("MainPanel");
        go.SetActive(false);
        MainPanel panel = go.AddComponent<MainPanel>();
        Fill(panel);
        go.SetActive(true);
        return panel;
    }

    protected static T Shown<T>(string name) where T : Component
    {
        WPanelInterface window = UIManagerT.Singleton.GetWindow(name);
        Assert.True(window != null && window.GetGameObject() != null && window.IActiveInHierarchy(), name + " is not shown");
        return window.GetGameObject().GetComponent<T>();
    }

    protected static IapNode ShopNode(string name)
    {
        return GameObject.Find(name).GetComponent<IapNode>();
    }

    [Fact]
    public void RefusedShopPurchaseShowsPayBackCountsTheFailureAndArmsTheSpecialOffer()
    {
        Garage();
        PlayerData data = PlayerData.instance;
        int gold = data.gold;

        new GameObject("Menu").AddComponent<MainPanel>().enabled = false;
        MainPanel.instance.OpenIapWnd();
        Run(0.1f);
        Assert.Equal("$ 19.99", ShopNode("Iap3").txtPrice.text);
        ShopNode("Iap3").buyBtn.onClick.Invoke();
        Run(0.2f);

        UICommonWnd payBack = Shown<UICommonWnd>("PayBackWindowPanel");
        Assert.True(payBack.txtPayFail.gameObject.activeSelf);
        Assert.False(payBack.txtPaySucss.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.PAYFAIL + 3));
        Assert.Equal(gold, data.gold);

        payBack.OnDoSth();
        Run(0.5f);
        Assert.Equal(1, data.totalCancelPayKey);
        Assert.True(data.haveSpecailPackage);
        UISpeciaIapPanel special = Shown<UISpeciaIapPanel>("SpecialIapPanel");
        Assert.Equal("$ 4.99", special.txtPrice.text);
        // A day from now, as far as the saved time's precision goes.
        Assert.Matches("^2[34] : [0-5][0-9] : [0-5][0-9]$", special.txtTime.text);
        Assert.True(special.effectObj.activeSelf);
        Assert.False(data.firstShowSpecialIapKey);
        AssertNoErrors();
    }

    [Fact]
    public void PaidShopPurchaseAddsGoldWithItsTotalsAndSavesThem()
    {
        Garage();
        AndroidInAppPurchaseManager.Client = new PayingClient();
        PlayerData data = PlayerData.instance;
        int gold = data.gold;
        int totalGold = data.totalGold;

        new GameObject("Menu").AddComponent<MainPanel>().enabled = false;
        MainPanel.instance.OpenIapWnd();
        Run(0.1f);
        ShopNode("Iap1").buyBtn.onClick.Invoke();
        Run(0.2f);

        Assert.True(Shown<UICommonWnd>("PayBackWindowPanel").txtPaySucss.gameObject.activeSelf);
        Assert.Equal(gold + 20000, data.gold);
        Assert.Equal(totalGold + 20000, data.totalGold);
        Assert.Equal(1.99f, data.totalConsume, 3);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.PAYSUCCESS + 1));
        Assert.Equal(gold + 20000, PlayerPrefs.GetInt(PlayerData.GOLD_KEY));
        Assert.Equal("" + (gold + 20000), Shown<IapInfos>("IapWindowPanel").txtGold.text);
        AssertNoErrors();
    }
}
