/*
 * A pooled floating label. Show makes it opaque, places it, then starts two iTween animations: one
 * moves it 100 local units up, and one fades its alpha to zero through OnFade. When the move ends,
 * OnMovingCompleted hands the object back to UIFloatNumberManager's pool.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIFloatNumber : MonoBehaviour
{
    public Text txtContent;
    public RectTransform rectTrans;
    public float moveTime = 1.0f;
    public float moveDelay;
    public iTween.EaseType moveEaseType;

    private float _delay;
    private Vector3 _orjPos, moveUpVec = new Vector3(0, 100, 0), _outPos = Vector3.zero;

    private Transform _trans;

    void Awake()
    {
        _trans = transform;
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 伤害数值内容
    /// </summary>
    /// <param name="content">The damnage of content</param>
    public void Show(Vector3 startPos, float delay, string content)
    {
        // Alpha is reset because a reused object finished its last run fully transparent.
        Color tempColor = txtContent.color;
        tempColor.a = 1.0f;
        txtContent.color = tempColor;

        txtContent.text = content;

        rectTrans.anchoredPosition = startPos;
        // The origin is read after anchoredPosition is set, so the upward target is measured from
        // the new start.
        _orjPos = _trans.localPosition;
        _outPos = _orjPos + moveUpVec;

        Hashtable hashTable = new Hashtable();
        hashTable.Add("islocal", true);
        hashTable.Add("position", _outPos);
        hashTable.Add("delay", delay);
        hashTable.Add("time", moveTime);
        hashTable.Add("easetype", moveEaseType);
        hashTable.Add("oncompletetarget", gameObject);
        hashTable.Add("oncomplete", "OnMovingCompleted");
        iTween.MoveTo(gameObject, hashTable);

        Hashtable fadeHashTable = new Hashtable();
        fadeHashTable.Add("easetype", iTween.EaseType.linear);
        fadeHashTable.Add("from", 1);
        fadeHashTable.Add("to", 0);
        fadeHashTable.Add("delay", 0.3f);
        // The fade ignores the move delay. With moveTime 1 and delay 0, it fades from 0.3 to 0.9
        // seconds and ends before the move finishes at 1.0.
        fadeHashTable.Add("time", moveTime - 0.4f);
        fadeHashTable.Add("onupdatetarget", gameObject);
        fadeHashTable.Add("onupdate", "OnFade");
        iTween.ValueTo(gameObject, fadeHashTable);
    }

    void OnMovingCompleted()
    {
        TSingletonn<UIFloatNumberManager>.Instance.Despawn(gameObject);
    }

    void OnFade(float val)
    {
        if (txtContent!=null)
        {
            Color color = txtContent.color;
            color.a = val;
            txtContent.color = color;
        }
    }
}
