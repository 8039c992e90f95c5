using System;
using System.Reflection;
using ClientCore;
using Quabetec;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AdsDailyLuckyTests : GameTest
{
    // Gives every unset public object field of a scene or prefab component an object of its own,
    // as the scene or prefab wires them.
    protected static void Fill(Component owner)
    {
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(owner) as UnityEngine.Object != null || !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) || field.FieldType.IsAbstract)
            {
                continue;
            }
            GameObject child = new GameObject(field.Name);
            child.transform.SetParent(owner.transform);
            field.SetValue(owner, field.FieldType == typeof(GameObject) ? (object)child : field.FieldType == typeof(Transform) ? child.transform : child.AddComponent(field.FieldType));
        }
    }

    // The StartGarage menu: Global, the window root, the effect camera and the main panel.
    protected static MainPanel Menu()
    {
        StartGarage();
        WindowRoot();
        GameObject effectCamera = new GameObject("EffectCamera");
        effectCamera.tag = "EffectCamera";
        effectCamera.AddComponent<DeformVignette>();
        GameObject go = new GameObject("MainPanel");
        go.SetActive(false);
        MainPanel panel = go.AddComponent<MainPanel>();
        Fill(panel);
        foreach (GameObject icon in new[] { panel.noviceIapObj, panel.spacialIapObj, panel.goldPackageObj, panel.luckyObj, panel.christmasIapObj })
        {
            icon.AddComponent<Animator>();
        }
        panel.luckyObj.AddComponent<Button>();
        panel.giftBtn.AddComponent<Image>();
        panel.iconImg.AddComponent<Button>();
        panel.fbInviteObj.AddComponent<Button>();
        panel.backGround.gameObject.AddComponent<Image>();
        go.SetActive(true);
        Run(0.1f);
        return panel;
    }

    protected static GameObject AdCallbackObject()
    {
        return GameObject.Find("Global");
    }

    // The DailyPanel prefab: one UIDailyItem per day under itemsPanel, and the double-award dialog.
    protected static void DailyPrefabs()
    {
        UIDailyPanel panel = WindowPrefab<UIDailyPanel>("DailyPanel");
        Fill(panel);
        for (int day = 1; day <= 5; day++)
        {
            GameObject go = new GameObject("Day" + day);
            go.transform.SetParent(panel.itemsPanel.transform);
            UIDailyItem item = go.AddComponent<UIDailyItem>();
            Fill(item);
            item.btnTake.AddComponent<Button>();
        }
        WindowPrefab<UICommonWnd>("DoubleAwardWindowPanel");
    }

    protected static UIDailyItem[] DailyItems()
    {
        return UIManagerT.Singleton.GetWindow("DailyPanel").GetGameObject().GetComponentsInChildren<UIDailyItem>();
    }

    protected static UICommonWnd DoubleAward()
    {
        return UIManagerT.Singleton.GetWindow("DoubleAwardWindowPanel").GetGameObject().GetComponent<UICommonWnd>();
    }

    [Fact]
    public void DailyPrizeIsTakenThroughTheDialogAndStaysTakenAfterARestart()
    {
        MainPanel main = Menu();
        DailyPrefabs();
        int gold = PlayerData.instance.gold;

        main.OpenDailyPanel();
        Run(0.1f);
        UIDailyItem[] items = DailyItems();
        Assert.Equal(5, items.Length);
        Assert.Equal("Day 1", items[0].txtHeader.text);
        Assert.True(items[0].btnTake.activeSelf && items[0].btnTake.GetComponent<Button>().interactable);
        Assert.True(items[1].btnTake.activeSelf && !items[1].btnTake.GetComponent<Button>().interactable);

        items[0].OnTake();
        DoubleAward().OnExit();
        Run(2f);
        Assert.Equal(gold + 500, PlayerData.instance.gold);
        Assert.Equal(1, PlayerPrefs.GetInt("DailyPrize1"));
        Assert.Null(UIManagerT.Singleton.GetWindow("DailyPanel"));
        Assert.Equal(Color.gray, main.giftBtn.GetComponent<Image>().color);
        AssertNoErrors();

        EngineLoop.Reset();
        ClearStatics();
        main = Menu();
        DailyPrefabs();
        main.OpenDailyPanel();
        Run(0.1f);
        items = DailyItems();
        Assert.Equal(gold + 500, PlayerData.instance.gold);
        Assert.True(items[0].takenFlag.activeSelf);
        Assert.False(items[0].btnTake.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void DailyPrizeVideoCallbackPaysTheTakenDayDouble()
    {
        MainPanel main = Menu();
        DailyPrefabs();
        int gold = PlayerData.instance.gold;
        main.OpenDailyPanel();
        Run(0.1f);

        DailyItems()[0].OnTake();
        DoubleAward().OnDoSth();
        Run(0.1f);
        GameObject.Find("UIDailyItem").SendMessage("JavaCallback", SendMessageOptions.RequireReceiver);
        Run(2f);

        Assert.Equal(gold + 1000, PlayerData.instance.gold);
        Assert.Equal(1, PlayerPrefs.GetInt("DailyPrize1"));
        AssertNoErrors();
    }
}
