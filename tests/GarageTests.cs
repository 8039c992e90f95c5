// Garage jobs (shared/notes/G4.md J6-J10, J16, J17): browse and select, buy a bike, upgrade,
// gloves, the bike showcase and the free-bike trial, each from the handler a button calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ClientCore;
using Quabetec;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest, IDisposable
{
    // The store as the stand-in answers it (unpaid), keeping the product names the game asked for.
    protected class RecordingClient : IBillingClient
    {
        public readonly List<string> Purchases = new List<string>();
        readonly UnpaidClient store = new UnpaidClient();

        public bool IsConnected => store.IsConnected;

        public void Connect() => store.Connect();

        public void Purchase(string sku)
        {
            Purchases.Add(sku);
            store.Purchase(sku);
        }

        public void Consume(string sku) => store.Consume(sku);

        public void RetrieveProducDetails() => store.RetrieveProducDetails();
    }

    protected readonly RecordingClient store = new RecordingClient();

    public GarageTests()
    {
        // The store's listeners are static: drop those of managers from earlier tests.
        foreach (FieldInfo field in typeof(AndroidInAppPurchaseManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(null, null);
            }
        }
        AndroidInAppPurchaseManager.Client = store;
    }

    public void Dispose()
    {
        AndroidInAppPurchaseManager.Client = new UnpaidClient();
    }

    // Sets each public reference field of a scene or prefab component, as the prefab holds it: a child
    // object per GameObject/component (filled the same way when it is a class of the game), three per
    // array, twelve blank sprites per sprite array.
    protected static T Fill<T>(T component) where T : Component
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            object value = Make(field.FieldType, field.Name, component.transform);
            if (value != null)
            {
                field.SetValue(component, value);
            }
        }
        return component;
    }

    static object Make(Type type, string name, Transform parent)
    {
        if (type.IsArray)
        {
            Type element = type.GetElementType();
            Array array = Array.CreateInstance(element, element == typeof(Sprite) ? 12 : 3);
            for (int i = 0; i < array.Length; i++)
            {
                array.SetValue(Make(element, name + i, parent), i);
            }
            return array;
        }
        if (type == typeof(Sprite))
        {
            return new Sprite();
        }
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
        {
            return null;
        }
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        if (type == typeof(GameObject) || type == typeof(Transform))
        {
            return type == typeof(GameObject) ? go : go.transform;
        }
        Component component = go.AddComponent(type);
        return type.Assembly == typeof(GaragePanel).Assembly ? Fill(component) : component;
    }

    // A player who owns the given bikes (bike 1 is the newbie purchase), rides the first, has the
    // given gold and is at player level 2.
    protected static void Player(int gold, params int[] bikes)
    {
        foreach (int id in bikes)
        {
            PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(id));
        }
        PlayerData.instance.curUseVehicle = bikes[0];
        PlayerData.instance.gold = gold;
        PlayerData.instance.playerExp = 1000;
        PlayerData.instance.newBie = false;
        PlayerData.instance.Save();
    }

    // The StartGarage scene with the garage open: the Global managers, the window root and windows,
    // the main panel (hidden), the tagged effect camera and preview parent, the bike scroll view with
    // its Content, the card list and the garage panel. Players are set up with Player(...) first.
    protected static GaragePanel Garage(int gold = 1000, params int[] bikes)
    {
        StartGarage();
        Player(gold, bikes.Length == 0 ? new[] { 1 } : bikes);
        WindowRoot();
        foreach (string window in new[] { "CommonWindowPanel", "PayBackWindowPanel" })
        {
            Fill(WindowPrefab<UICommonWnd>(window));
        }
        Fill(WindowPrefab<UIShowBikeWnd>("ShowBike"));
        Fill(WindowPrefab<UITryBikeFreeWnd>("TryBikeFreeWindowPanel"));
        GameObject main = new GameObject("MainPanel");
        main.SetActive(false);
        main.AddComponent<MainPanel>();
        GameObject camera = new GameObject("EffectCamera") { tag = "EffectCamera" };
        camera.AddComponent<DeformVignette>();
        new GameObject("PreviewParent") { tag = "PreviewParent" };
        GameObject scroll = new GameObject("bike_Scroll");
        scroll.AddComponent<ScrollRect>();
        new GameObject("Content").transform.SetParent(scroll.transform);
        GameObject.Find("Content").AddComponent<RectTransform>();

        GameObject card = Resources.Load<GameObject>("Prefabs/UI/GarageItem");
        card.AddComponent<RectTransform>();
        Fill(card.AddComponent<GarageNode>()).Btn = card.GetComponentInChildren<Button>();
        new GameObject("GarageInfos").AddComponent<GarageInfos>().garageItem = card;

        GameObject go = new GameObject("GaragePanel");
        go.SetActive(false);
        GaragePanel panel = Fill(go.AddComponent<GaragePanel>());
        go.SetActive(true);
        UIController.controlState = UIControlState.Garage;
        Run(0.1f);
        return panel;
    }

    protected static GarageNode[] Cards()
    {
        return GameObject.Find("Content").GetComponentsInChildren<GarageNode>();
    }

    protected static string Preview()
    {
        Transform parent = GameObject.FindWithTag("PreviewParent").transform;
        return parent.childCount == 1 ? parent.GetChild(0).name : parent.childCount + " previews";
    }

    protected static UICommonWnd Window(string name)
    {
        WPanelInterface window = UIManagerT.Singleton.GetWindow(name);
        return UIManagerT.Singleton.GetWindowActive(name) ? window.GetGameObject().GetComponent<UICommonWnd>() : null;
    }

    // save.dat as the next start reads it.
    protected static PlayerData Saved()
    {
        PlayerData saved = (PlayerData)Activator.CreateInstance(typeof(PlayerData), true);
        saved.Load();
        return saved;
    }

    [Fact]
    public void BrowsingShowsEachBikeAndSelectsAnOwnedOne()
    {
        GaragePanel garage = Garage(1000, 1, 2);
        Assert.Equal(11, Cards().Length);

        garage.OnNext();
        Run(0.1f);
        Assert.Equal("Bike 2", garage.txtName.text);
        Assert.Equal(2, PlayerData.instance.curUseVehicle);
        Assert.Equal(2, PlayerPrefs.GetInt("UseVehicle"));
        Assert.Equal("Moto02_preview(Clone)", Preview());

        garage.OnNext();
        Run(0.1f);
        Assert.True(garage.lockPanel.activeSelf);
        Assert.Equal(2, PlayerData.instance.curUseVehicle);

        Cards()[0].Btn.onClick.Invoke();
        Run(0.1f);
        Assert.Equal(1, garage._curId);
        Assert.Equal(1, PlayerData.instance.curUseVehicle);
        Assert.Equal("Moto01_preview(Clone)", Preview());
        Assert.True(MainPanel.instance.changebike);

        garage.ChangeGaragePanelType((int)GaragePanelType.Glove);
        Run(0.1f);
        Assert.Equal(4, Cards().Length);
        AssertNoErrors();
    }
}
