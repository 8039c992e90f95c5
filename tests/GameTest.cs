// Test set-up: each test starts on a fresh engine with a fresh data folder, and with the game's static
// singletons cleared, as after a new start of the game. Scene and prefab contents that Unity would
// hold are built here the way example/Program.cs (Host) builds them.
using System;
using System.IO;
using System.Reflection;
using ClientCore;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected readonly string dataDir;

    protected GameTest()
    {
        dataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        EngineLoop.Reset();
        EngineLoop.Errors.Clear();
        EngineLoop.SceneBuilder = Host.BuildScene;
        ClearStatics();
    }

    // A new start of the game: plain singletons, static events and ClientCore.TSingleton instances are
    // dropped, and the static state the menu and the controls read starts over.
    protected static void ClearStatics()
    {
        foreach (Type type in typeof(PlayerData).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if ((field.FieldType == type || typeof(Delegate).IsAssignableFrom(field.FieldType)) && !field.IsInitOnly && !field.IsLiteral)
                {
                    field.SetValue(null, null);
                }
            }
            if (!type.IsAbstract && type.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
            {
                typeof(TSingleton<>).MakeGenericType(type).GetField("s_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
        }
        GameStateManager.state = GameState.Finished;
        GameStateManager.controllerType = ControllerType.GSensor;
        UIController.controlState = UIControlState.Entry;
        Input.ResetState();
        UnityEngine.Random.InitState(1);
        // The billing plugin anew: the unpaid store, no static listeners of an earlier start's IapManagers.
        foreach (FieldInfo field in typeof(AndroidInAppPurchaseManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(null, null);
            }
        }
        AndroidInAppPurchaseManager.Client = new UnpaidClient();
    }

    // A new start of the game on the same data folder.
    protected static void Restart()
    {
        EngineLoop.Reset();
        ClearStatics();
    }

    // Runs the frame loop for the given game time.
    protected static void Run(float seconds)
    {
        EngineLoop.Run(seconds);
    }

    // The Global object as Bootstrap spawns it at the first StartGarage entry.
    protected static GameObject StartGarage()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("StartGarage");
        EngineLoop.Frame(0.02f);
        return GameObject.Find("Global");
    }

    // The interface root of a menu scene (UIRoot > Canvas > WindowRoot) that windows open under.
    protected static WindowRoot WindowRoot()
    {
        GameObject root = new GameObject("UIRoot");
        GameObject canvas = new GameObject("Canvas");
        canvas.transform.SetParent(root.transform);
        GameObject windows = new GameObject("WindowRoot");
        windows.transform.SetParent(canvas.transform);
        WindowRoot windowRoot = windows.AddComponent<WindowRoot>();
        EngineLoop.Frame(0.02f);
        return windowRoot;
    }

    // The window prefab "Prefabs/GlobalUI/<name>" carrying its panel component, as the prefab holds it.
    protected static T WindowPrefab<T>(string name) where T : Component
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/GlobalUI/" + name);
        T panel = prefab.GetComponent<T>();
        return panel != null ? panel : prefab.AddComponent<T>();
    }

    // A prefab's serialized references: every unset public GameObject or component field of the
    // component gets a child object carrying it (arrays get count of them), sprite arrays blank
    // sprites, an AnimationCurve a new curve; the game's own components are filled the same way.
    // With widgets, as in a UI prefab, each child also carries an Image and an Animator (a GameObject
    // also a Button).
    protected static T Fill<T>(T component, int count = 3, bool widgets = false) where T : Component
    {
        Fill(component, count, widgets, 2);
        return component;
    }

    static void Fill(Component component, int count, bool widgets, int depth)
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = field.GetValue(component);
            if (value is Array array ? array.Length > 0 : value is UnityEngine.Object set ? set != null : value != null)
            {
                continue;
            }
            Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            if (type == typeof(AnimationCurve))
            {
                field.SetValue(component, new AnimationCurve());
                continue;
            }
            if (type != typeof(Sprite) && type != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract))
            {
                continue;
            }
            if (!field.FieldType.IsArray)
            {
                field.SetValue(component, Reference(component, field.Name, type, count, widgets, depth));
                continue;
            }
            Array items = Array.CreateInstance(type, type == typeof(Sprite) ? 16 : count);
            for (int i = 0; i < items.Length; i++)
            {
                items.SetValue(Reference(component, field.Name + i, type, count, widgets, depth), i);
            }
            field.SetValue(component, items);
        }
    }

    static object Reference(Component owner, string name, Type type, int count, bool widgets, int depth)
    {
        if (type == typeof(Sprite))
        {
            return new Sprite();
        }
        GameObject child = new GameObject(name);
        child.transform.SetParent(owner.transform);
        if (type == typeof(Transform))
        {
            return child.transform;
        }
        if (widgets)
        {
            if (!typeof(Graphic).IsAssignableFrom(type))
            {
                child.AddComponent<Image>();
            }
            if (type != typeof(Animator))
            {
                child.AddComponent<Animator>();
            }
        }
        if (type == typeof(GameObject))
        {
            if (widgets)
            {
                child.AddComponent<Button>();
            }
            return child;
        }
        Component made = child.AddComponent(type);
        if (depth > 0 && type.Assembly == typeof(PlayerData).Assembly)
        {
            Fill(made, count, widgets, depth - 1);
        }
        return made;
    }

    protected static void AssertNoErrors()
    {
        Assert.True(EngineLoop.Errors.Count == 0, string.Join("\n", EngineLoop.Errors));
    }

    // A store that takes the money: every purchase succeeds and is consumed (tests only).
    protected class PayingClient : IBillingClient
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
}
