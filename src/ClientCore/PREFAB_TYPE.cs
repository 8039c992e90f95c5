/*
 * The prefab categories of PrefabPoolManager; each value indexes its array of pools.
 */
namespace ClientCore
{
    public enum PREFAB_TYPE
    {
        PIECE = 0,
        EFFECT = 1,
        TEXTURE = 2
    }
}
