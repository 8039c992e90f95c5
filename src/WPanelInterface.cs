/*
 * What UIManagerT and the windows' callers see of a panel. WPanel implements it.
 */
using UnityEngine;

public interface WPanelInterface
{
    GameObject GetGameObject();

    bool IActiveInHierarchy();

    void IDisplay(bool bActive);

    bool IGetShowTweenState();

    void IHide();

    void ISetShowTweenState(bool state);

    void IShow(WPanelInterface windowInterface, bool onStartShowTween, params object[] param);

    void IToBack();
}
