/*
 * Checks start-up: the Driver's path through LoadingScene to StartGarage, and the logo fade into
 * the StartGarage loading panel. It also checks the tables and starting player state that
 * StartGarage loads, and that a bike bought and saved is owned again after a restart. Tests
 * advance time with Run, then check the active scene, the windows or PlayerData. Child builds a
 * named child with one component, to fill a prefab's fields.
 */
using ClientCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void DriverGoesThroughTheLoadingSliderToStartGarage()
    {
        new GameObject("Driver").AddComponent<Driver>();
        Run(1.5f);
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        // At 1.5 s loading is about half done, with the slider between 0.4 and 0.6, and 2 s later
        // StartGarage is active with Global present.
        float filled = Object.FindObjectOfType<GameLoading>().loadignSlider.value;
        Assert.InRange(filled, 0.4f, 0.6f);

        Run(2f);
        Assert.Equal("StartGarage", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("Global"));
        AssertNoErrors();
    }

    [Fact]
    public void LogoFadeShowsTheLoadingPanelWhichLoadsStartGarage()
    {
        WindowRoot();
        SceneLoader loader = WindowPrefab<SceneLoader>("StartGarageLoadingPanel");
        loader.sldProgress = Child<Slider>(loader, "Progress");
        loader.txtTip = Child<Text>(loader, "Tip");
        loader.txtRedTips = Child<Text>(loader, "RedTips");
        LogoManager logo = new GameObject("Logo").AddComponent<LogoManager>();
        logo.imgLogo = new GameObject("Image").AddComponent<RawImage>();

        // At 1.35 s the logo is fully faded in (alpha 1 to two decimals) and the loading panel is
        // not yet active. 1.2 s later the loader has StartGarage as its target, and the next 0.1 s
        // loads it and leaves the panel inactive.
        Run(1.35f);
        Assert.Equal(1f, logo.imgLogo.color.a, 2);
        Assert.False(UIManagerT.Singleton.GetWindowActive("StartGarageLoadingPanel"));

        Run(1.2f);
        Assert.Equal("StartGarage", SceneLoader.sceneToBeLoaded);
        // The loading panel shows a tip from the start.
        Assert.NotEqual("", Object.FindObjectOfType<SceneLoader>().txtTip.text);
        Run(0.1f);
        Assert.Equal("StartGarage", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("Global"));
        Assert.False(UIManagerT.Singleton.GetWindowActive("StartGarageLoadingPanel"));
        AssertNoErrors();
    }

    [Fact]
    public void BootstrapLoadsTheTablesAndThePlayersStartingState()
    {
        StartGarage();
        // The vehicle table holds 11 entries, and for a new player exactly one of the four package
        // flags is set.
        Assert.Equal(11, VehicleManager.instance._vehicleInfos.Count);
        Assert.NotNull(LevelManager.instance.GetLevelFromGroup(1));
        Assert.NotNull(LevelManager.instance.GetLevelFromGroup(1031));
        PlayerData data = PlayerData.instance;
        Assert.NotNull(data.GetBoughtGlove(1));
        Assert.True(data.IsUnlock(1));
        Assert.Equal(1000, data.gold);
        int flags = (data.showNovicePacke ? 1 : 0) + (data.showSpecailPackage ? 1 : 0)
            + (data.showgoldPackage ? 1 : 0) + (data.showRecommendPackage ? 1 : 0);
        Assert.Equal(1, flags);
        AssertNoErrors();
    }

    [Fact]
    public void ABikeBoughtAndSavedIsOwnedAgainAfterPlayerDataLoads()
    {
        StartGarage();
        PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(3));
        PlayerData.instance.Save();

        // Restart drops the in-memory state, so bike 3 can only come back from what Save wrote;
        // bike 4, never bought, stays null.
        Restart();
        StartGarage();
        Assert.NotNull(PlayerData.instance.GetBoughtVehicle(3));
        Assert.Null(PlayerData.instance.GetBoughtVehicle(4));
    }

    /// <summary>
    /// Adds a new child named name under parent and returns its T component; the loading-panel test
    /// fills the loader's slider and texts with it.
    /// </summary>
    static T Child<T>(Component parent, string name) where T : Component
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child.AddComponent<T>();
    }
}
