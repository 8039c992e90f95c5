// Stand-in for PUN's ExitGames.Client.GUI.GizmoType (the Photon library is not on this machine).
namespace ExitGames.Client.GUI
{
    public enum GizmoType
    {
        WireSphere,
        Sphere,
        WireCube,
        Cube
    }
}
