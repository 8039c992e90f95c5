/*
 * Loads the glove table from resources once, in the Awake of the first instance, and serves it to
 * the garage screens. Later instances neither load the table nor replace the singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class GloveManager : MonoBehaviour {
    public const string GLOVE_CFG = "Cfg/glove";
    public List<GloveCfgInfo> _gloveInfos = new List<GloveCfgInfo>();
	private static GloveManager _instance;
	public static GloveManager instance 
    {
        get
        {

            return _instance;
        }
    }
	void Awake () {
		if(_instance == null){
			_instance = this;
			LoadGloveCfgs ();
		}
	}	
	private void LoadGloveCfgs()
    {
        DataTable dt = TableFileReader.ReadTableFileFromRes(GLOVE_CFG, true,1);
        for (int i = 0; i < dt.rows.Count; i++)
        {
            GloveCfgInfo glove = new GloveCfgInfo();
            // Columns are read by position in the order id, name, price, texture. A change to the
            // table's column order needs a matching change here.
            int col = 0;
            glove.id = dt.GetInt(i, col++);
            glove.name = dt.GetString(i, col++);
            glove.price = dt.GetInt(i, col++);
            glove.texture = dt.GetString(i, col++);
            _gloveInfos.Add(glove);
        }
    }

    /// <summary>
    /// A linear search over the loaded rows. If ids repeat, the first match wins, and an unknown id
    /// returns null.
    /// </summary>
    public GloveCfgInfo GetGloveInfo(int id)
    {
        for(int i=0;i<_gloveInfos.Count;i++)
        {
            if (_gloveInfos[i].id == id)
                return _gloveInfos[i];
        }
        return null;
    }
}
