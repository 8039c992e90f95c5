/*
 * Loads the gold settlement table from resources in the first instance's Awake and exposes the
 * rows as a public list. No lookup method is provided here.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldSettlementManager : MonoBehaviour {
    public const string GOLD_SETTLEMENT_CFG = "Cfg/GoldSettlement";
    public List<GoldSettlementInfo> _goldSettlementInfoList = new List<GoldSettlementInfo>();
	private static GoldSettlementManager _instance;
	public static GoldSettlementManager instance {
		get {return _instance;}
	}
	void Awake () {
		if(_instance == null){
			_instance = this;
			LoadGoldSettlementManagerCfgs ();
		}
	}	
	/// <summary>
	/// Columns are read by position as id, name and coefficient, and the coefficient is parsed as a
	/// float.
	/// </summary>
	private void LoadGoldSettlementManagerCfgs()
    {
        DataTable dt = TableFileReader.ReadTableFileFromRes(GOLD_SETTLEMENT_CFG, true, 1);
        for(int i=0;i <dt.rows.Count;i++)
        {
            GoldSettlementInfo goldSettlementInfo = new GoldSettlementInfo();
            int col = 0;
            goldSettlementInfo.id = dt.GetInt(i, col++);
            goldSettlementInfo.name = dt.GetString(i, col++);
            goldSettlementInfo.coefficient = dt.GetFloat(i, col++);
            _goldSettlementInfoList.Add(goldSettlementInfo);
        }
    }
}
