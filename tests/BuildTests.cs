using ClientCore;
using UnityEngine;
using Xunit;

public class WindowFrameworkTests : GameTest
{
    [Fact]
    public void ShowWindowRegistersThePrefabsPanelAndDestroyWindowRemovesIt()
    {
        WindowRoot root = WindowRoot();
        WindowPrefab<UICommonWnd>("CommonWindowPanel");

        WPanelInterface panel = UIManagerT.Singleton.ShowWindow("CommonWindowPanel");
        Run(1f);

        GameObject window = panel.GetGameObject();
        Assert.Equal("CommonWindowPanel", window.name);
        Assert.Same(root.transform, window.transform.parent);
        Assert.True(window.activeSelf);
        Assert.True(UIManagerT.Singleton.GetWindowActive("CommonWindowPanel"));

        UIManagerT.Singleton.DestroyWindow("CommonWindowPanel");
        EngineLoop.Frame(0.02f);
        Assert.True(window == null);
        Assert.False(UIManagerT.Singleton.GetWindowActive("CommonWindowPanel"));
        AssertNoErrors();
    }
}
