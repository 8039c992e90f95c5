/*
 * Pools floating number objects. Start pre-creates five from the FloatText resource, ShowDamage
 * reuses one or makes another when the pool is empty, and Despawn takes objects back. Start must
 * run before ShowDamage or Despawn.
 */
using System;
using UnityEngine;
using Phoenix;

public class UIFloatNumberManager : MonoBehaviour
{
    public const Int32 POOL_ITEM_COUNT = 5;
    private GameObjectCache _pool;

    // Use this for initialization
    void Start()
    {
        _pool = new GameObjectCache("FloatNumberPool", true);

        for (Int32 i = 0; i < POOL_ITEM_COUNT; i++)
        {
            GameObject newObj = Instantiate(Resources.Load<GameObject>("FloatText"));
            _pool.Add(newObj);
        }
    }

    public void ShowDamage(Vector3 startPos, string content)
    {
        GameObject newObj = _pool.Fetch();
        if (newObj == null)
        {
            newObj = Instantiate(Resources.Load<GameObject>("FloatText"));
        }
        newObj.transform.SetParent(gameObject.transform);
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localScale = Vector3.one;
        newObj.GetComponent<UIFloatNumber>().Show(startPos, 0, content);
    }

    public void Init()
    {
    }

    public void Update()
    {
    }

    public void Despawn(GameObject go)
    {
        // Objects that ShowDamage created while the pool was empty also arrive here, so they join
        // the pool.
        _pool.Add(go);
    }
}
