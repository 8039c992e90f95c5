using System;
using System.Reflection;
using ClientCore;
using Quabetec;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    // The widgets a scene or prefab gives a component: every public object field left empty gets a
    // child holding that component on an Image (a GameObject gets an Image, a button and an Animator), arrays get
    // eight of them, and game components get their own widgets the same way.
    protected static T Fill<T>(T c) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = f.GetValue(c);
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (!(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Sprite)))
            {
                continue;
            }
            if (f.FieldType.IsArray)
            {
                if (((Array)value).Length == 0)
                {
                    Array items = Array.CreateInstance(type, 8);
                    for (int i = 0; i < 8; i++)
                    {
                        items.SetValue(Widget(c, f.Name + i, type), i);
                    }
                    f.SetValue(c, items);
                }
            }
            else if (value == null || (value is UnityEngine.Object && (UnityEngine.Object)value == null))
            {
                f.SetValue(c, Widget(c, f.Name, type));
            }
        }
        return c;
    }

    static object Widget(Component owner, string name, Type type)
    {
        if (type == typeof(Sprite))
        {
            return null;
        }
        GameObject go = new GameObject(name);
        go.transform.SetParent(owner.transform);
        if (type == typeof(GameObject))
        {
            go.AddComponent<Image>();
            go.AddComponent<MultiImageButton>();
            go.AddComponent<Animator>();
            return go;
        }
        if (type == typeof(Transform))
        {
            return go.transform;
        }
        if (!typeof(Graphic).IsAssignableFrom(type))
        {
            go.AddComponent<Image>();
        }
        Component widget = go.AddComponent(type);
        if (type.Assembly == typeof(PlayerData).Assembly && type != typeof(MainPanel))
        {
            Fill(widget);
        }
        return widget;
    }

    // The StartGarage menu scene: Global, the interface root, the cameras, the menu canvas with its
    // main panel, the garage panel and the UIController, as the scene holds them.
    protected static UIController Menu()
    {
        StartGarage();
        WindowRoot();
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        CameraTweener tweener = cam.AddComponent<CameraTweener>();
        tweener.normalPosition = new Vector3(0, 2, -8);
        tweener.closePosition = new Vector3(0, 1, -4);
        tweener.farPosition = new Vector3(0, 5, -20);
        cam.AddComponent<CameraOrbit>();
        cam.AddComponent<AutoRotateCamera>().rotationCenter = new GameObject("RotationCenter").transform;
        new GameObject("UICamera") { tag = "UICamera" }.AddComponent<Camera>();
        new GameObject("PreviewParent") { tag = "PreviewParent" };
        new GameObject("EffectCamera") { tag = "EffectCamera" }.AddComponent<DeformVignette>();

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject main = new GameObject("MainPanel");
        main.transform.SetParent(canvas.transform);
        MainPanel mainPanel = Fill(main.AddComponent<MainPanel>());
        GameObject garage = new GameObject("GaragePanel");
        garage.SetActive(false);
        garage.transform.SetParent(canvas.transform);
        garage.AddComponent<Animator>();
        garage.AddComponent<AnimationTools>();
        Fill(garage.AddComponent<GaragePanel>());
        GameObject controller = new GameObject("UIController");
        controller.SetActive(false);
        controller.transform.SetParent(canvas.transform);
        UIController ui = controller.AddComponent<UIController>();
        ui.mainPanel = mainPanel;
        ui.garagePanel = garage;
        Fill(ui);
        controller.SetActive(true);
        EngineLoop.Frame(0.02f);
        return ui;
    }

    [Fact]
    public void TouchOnTheEntryScreenOpensTheMainMenu()
    {
        UIController ui = Menu();
        Run(0.5f);
        Assert.Equal(UIControlState.Entry, UIController.controlState);

        ui.OnTouchStartBegin();
        Run(0.1f);
        ui.OnTouchStartEnd();
        Run(1f);

        Assert.Equal(UIControlState.Main, UIController.controlState);
        Assert.True(PlayerData.instance.enterGame);
        Assert.False(ui.entryTouchPanel.activeSelf);
        // The camera has come to its normal distance and keeps orbiting the bike.
        Vector3 camera = Camera.main.transform.position;
        Assert.Equal(2f, camera.y, 3);
        Assert.Equal(8f, new Vector2(camera.x, camera.z).magnitude, 3);
        Assert.NotEqual(0f, camera.x);
        AssertNoErrors();
    }
}
