// The start: does Unity's part for the game's scripts, and no more. It sets the data folder, begins at
// the first scene's Driver, builds on each scene load what that scene holds that the code cannot make
// itself (scenes and prefabs are engine assets and are not written), runs the frame loop and prints
// what the game loaded and holds.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    // The Global prefab of the StartGarage scene: the managers the code reaches through `instance`.
    // GloveManager and DailyPrizeManager come first: they wake before anything reads PlayerData.
    public static GameObject GlobalPrefab()
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Global");
        if (prefab.GetComponent<LevelManager>() == null)
        {
            prefab.AddComponent<GloveManager>();
            prefab.AddComponent<DailyPrizeManager>();
            prefab.AddComponent<LevelManager>();
            prefab.AddComponent<VehicleManager>();
            prefab.AddComponent<GoldSettlementManager>();
            prefab.AddComponent<PlayerExpManager>();
            prefab.AddComponent<HolidayGiftManager>();
            prefab.AddComponent<IapManager>();
            prefab.AddComponent<MusicManager>();
            prefab.AddComponent<SoundManger>();
            prefab.AddComponent<SoundManger2>();
            prefab.AddComponent<AdCallback>();
            prefab.AddComponent<UIManager>();
            // The prefab's sound sources, one per AudioSource field of its components.
            foreach (MonoBehaviour manager in prefab.GetComponents<MonoBehaviour>())
            {
                foreach (System.Reflection.FieldInfo field in manager.GetType().GetFields())
                {
                    if (field.FieldType == typeof(AudioSource))
                    {
                        field.SetValue(manager, prefab.AddComponent<AudioSource>());
                    }
                }
            }
        }
        return prefab;
    }

    public static void BuildScene(string scene)
    {
        if (scene == "LoadingScene")
        {
            GameObject go = new GameObject("GameLoading");
            Slider slider = new GameObject("Slider").AddComponent<Slider>();
            slider.transform.SetParent(go.transform);
            go.AddComponent<GameLoading>().loadignSlider = slider;
        }
        else if (scene == "StartGarage")
        {
            GameObject go = new GameObject("Bootstrap");
            go.SetActive(false);
            go.AddComponent<Bootstrap>().globalTrans = GlobalPrefab().transform;
            go.SetActive(true);
        }
    }

    public static void Main()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_DIR")))
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Environment.CurrentDirectory, "save"));
        }
        EngineLoop.Reset();
        EngineLoop.SceneBuilder = BuildScene;
        new GameObject("Driver").AddComponent<Driver>();
        float inGarage = 0f;
        for (int frame = 0; frame < 2000 && inGarage < 3f; frame++)
        {
            EngineLoop.Frame(0.02f);
            if (SceneManager.GetActiveScene().name == "StartGarage")
            {
                inGarage += 0.02f;
            }
        }
        PlayerData data = PlayerData.instance;
        Console.WriteLine("data folder: " + Application.persistentDataPath);
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name + " after " + Time.time.ToString("0.00") + " s");
        int groups = 0;
        while (LevelManager.instance.GetLevelFromGroup(groups + 1) != null)
        {
            groups++;
        }
        Console.WriteLine("bikes: " + VehicleManager.instance._vehicleInfos.Count + ", career level groups: " + groups);
        Console.WriteLine("first start: " + data.firstStartTime.ToString("u") + ", days in a row: " + data.continueStartDay);
        Console.WriteLine("gold: " + data.gold + ", diamonds: " + data.diamond);
        Console.WriteLine("owned bikes: " + string.Join(",", VehicleManager.instance._vehicleInfos.Where(v => data.GetBoughtVehicle(v.id) != null).Select(v => v.id)) + ", current bike: " + data.curUseVehicle);
        Console.WriteLine("offer flags: novice " + data.showNovicePacke + ", special " + data.showSpecailPackage + ", gold package " + data.showgoldPackage + ", recommend " + data.showRecommendPackage);
        foreach (Exception e in EngineLoop.Errors)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }
}
