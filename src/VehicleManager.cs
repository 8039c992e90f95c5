/*
 * Loads the bike table and the bike level-up table into lists when the component wakes, then
 * answers shop questions from them and from PlayerData: lookups by id, the best bike owned, the
 * next free bike, and whether the player can afford an upgrade, a bike or a glove.
 * IsShowGlodPackage combines these with the current level's minimum speed to decide when gold is
 * short. All queries are linear scans, so both loads in Awake must run before any lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class VehicleManager : MonoBehaviour
{
	//motor cfg table name
	public const string VEHICLE_CFG = "Cfg/Vehicle";
	//motor level up cfg table name
	public const string LEVEL_UP_CFG = "Cfg/VehicleLevelUp";
	//motors cfg
	public List<VehicleCfgInfo> _vehicleInfos = new List<VehicleCfgInfo>();
	//motor level up cfg infos
	private List<VehicleLevelUpInfo> _levelUpInfos = new List<VehicleLevelUpInfo>();
	
	

	public static VehicleManager instance
	{
		get
		{
			return TSingletonn<VehicleManager>.Instance;
		}
	}
	
	

	void Awake()
	{
		LoadVehicleCfgs();
		LoadVehicleLevelUp();
	}
	
	
	//parse the excell datatable ,convert them to Object class recorded in the cs file
	void LoadVehicleCfgs()
	{
		DataTable vehicleTable = TableFileReader.ReadTableFileFromRes(VEHICLE_CFG, true, 1);
		for (int index = 0; index < vehicleTable.rows.Count; ++index)
		{
			VehicleCfgInfo info = new VehicleCfgInfo();
			
			// Columns go id, name, then start, max and max level for each of the three attributes
			// interleaved (columns 2 to 10), then gold, life, level and prefab (11 to 14); missing
			// cells fall back to 0 or an empty string.
			int column = 0;
			info.id = vehicleTable.GetInt(index, column++, 0);
			info.name = vehicleTable.GetString(index, column++, string.Empty);
			int count = 3;
			for (int i = 0; i < count; ++i)
			{
				info.startAttr[i] = vehicleTable.GetFloat(index, column++, 0);
				info.maxAttr[i] = vehicleTable.GetFloat(index, column++, 0);
				info.maxLevelAttr[i] = vehicleTable.GetInt(index, column++, 0);
			}
			info.gold = vehicleTable.GetInt(index, column++, 0);
			info.life = vehicleTable.GetInt(index, column++, 0);
			info.level = vehicleTable.GetInt(index, column++, 0);
			info.prefab = vehicleTable.GetString(index, column++, string.Empty);
			
			_vehicleInfos.Add(info);
		}
	}
	void LoadVehicleLevelUp()
	{
		DataTable lvUpTable = TableFileReader.ReadTableFileFromRes(LEVEL_UP_CFG, true, 2);
		for (int index = 0; index < lvUpTable.rows.Count; ++index)
		{
			VehicleLevelUpInfo info = new VehicleLevelUpInfo();
			
			int column = 0;
			// Rows are keyed by the pair (id, level), with one gold cost per attribute, so
			// upgrading attribute j of a bike to level L costs consumeGold[j] of row (id, L).
			info.id = lvUpTable.GetInt(index, column++, 0);
			info.level = lvUpTable.GetInt(index, column++, 0);
			for (int i = 0; i < 3; ++i)
			{
				info.consumeGold[i] = lvUpTable.GetInt(index, column++, 0);
            }
			
			_levelUpInfos.Add(info);
		}
	}
    public VehicleCfgInfo GetVehicleInfo(int id)
    {

        for (int index = 0; index < _vehicleInfos.Count; ++index)
        {
            if (_vehicleInfos[index].id == id)
                return _vehicleInfos[index];
        }

        return null;
    }
    /// <summary>
    /// Checks ids 1 to Count and keeps the highest one the player owns; it returns 1 even when
    /// nothing is owned.
    /// </summary>
    public int GetBestBikeOfBoughtID()
    {
        int id = 1;
        for (int index = 0; index < _vehicleInfos.Count; ++index)
        {
            VehicleInfo vInfo = PlayerData.instance.GetBoughtVehicle(index+1);
            if (null != vInfo && vInfo.id > id)
                id = vInfo.id;
        }

        return id;
    }

	
	public bool IsShowGlodPackage()
	{
		// Newbie states never show the package.
		if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor)
		{
			return false;
		}
		int curBestCarId = GetBestBikeOfBoughtID();
		VehicleCfgInfo curBestCarCfg = GetVehicleInfo(curBestCarId);

		VehicleInfo curBestVehicleInfo = PlayerData.instance.GetBoughtVehicle(curBestCarId);
		// Speed grows linearly with the speed level: start 100, max 160, max level 6 and level 3
		// give 100 + 3 * 60 / 6 = 130.
		float curSpeedAttr = curBestCarCfg.startAttr[0] + (int)curBestVehicleInfo.attrLevel[0] * (curBestCarCfg.maxAttr[0] - curBestCarCfg.startAttr[0]) / curBestCarCfg.maxLevelAttr[0];
		LevelInfo levelInfo = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.curLevel);

		if (curSpeedAttr < levelInfo.minSpeed && !PlayerData.instance.noviceIap)
		{
			// When the best owned bike is the last one, the check compares gold to the next speed
			// upgrade; otherwise it compares gold to the price of the bike with the next id.
			if (curBestCarId == _vehicleInfos.Count)
			{
				int curBestCarLevel = (int)curBestVehicleInfo.attrLevel[0];
				VehicleLevelUpInfo lvUpInfo = instance.GetLevelUpInfo(curBestCarId, curBestCarLevel + 1);
				if (null != lvUpInfo )
				{
					if (PlayerData.instance.gold < lvUpInfo.consumeGold[0])
					{
						return true;
					}
				}
				
			}
			else
			{
				VehicleCfgInfo nextCarInfo = GetVehicleInfo(curBestCarId + 1);
				if (null != nextCarInfo && PlayerData.instance.gold < nextCarInfo.gold)
				{
					return true;
				}
			}
		}
		return false;

	}
    

	
	
	public VehicleCfgInfo GetNewBieVehicleInfo()
	{
		// Takes the eighth loaded row, so the table must hold at least eight rows.
		return _vehicleInfos[7];
	}
	public VehicleCfgInfo GetFreeVehicleInfo()
	{
		// Scans the ids after the bike in use and skips id 5; it returns the first bike not yet
		// bought, or null when every later bike is owned.
		for (int index = PlayerData.instance.curUseVehicle + 1; index <= _vehicleInfos.Count; index++)
		{
			if(index == 5)
				continue;
				
			VehicleInfo info = PlayerData.instance.GetBoughtVehicle(index);
			if (null == info)
			{
				VehicleCfgInfo cfg = _vehicleInfos[index - 1];
				if(null != cfg)
				{
					return cfg;
				}
			}
		}
		return null;
	}
	public VehicleCfgInfo GetVehicleInfoWithPlayerExp()
	{
		// Returns the first bike whose unlock level equals the player level exactly, or null if
		// there is none.
		int expLevel = PlayerExpManager.instance.GetPlayerLever();
		for (int i = 0; i < _vehicleInfos.Count; ++i)
		{
			if (_vehicleInfos[i].level == expLevel)
			{
				return _vehicleInfos[i];
			}
		}
		return null;
	}
	
	public float GetMaxAttributeFromALL( int whichAttr)
	{
		// Any whichAttr outside 0 to 2, or an empty list, returns 0.
		float maxAttr = 0;
		for (int i = 0; i < _vehicleInfos.Count; ++i)
		{
			for (int j = 0; j < 3; ++j)
			{
				if (j ==whichAttr)
				{
					if (_vehicleInfos[i].maxAttr[j] > maxAttr)
					{
						maxAttr = _vehicleInfos[i].maxAttr[j];
					}

				}
			}
			
			
				
		}
		
		
		return maxAttr;
		
	}
	/// <summary>
	/// 获取升级信息.
	/// </summary>
	/// <returns>The level up info.</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="level">Level.</param>
	public VehicleLevelUpInfo GetLevelUpInfo(int id, int level)
	{
		// Exact match on both id and level; a level past the last row gives null, which callers
		// treat as fully upgraded.
		for (int i = 0; i < _levelUpInfos.Count; ++i)
		{
			if (_levelUpInfos[i].id == id && _levelUpInfos[i].level == level)
			{
				return _levelUpInfos[i];
			}
		}
		return null;
	}
	public bool canLevelUpCurVehicle
	{
		get
		{
			// True if any of the three purchases is affordable; the checks run in this order and
			// stop at the first true.
			return CanUpGrade() || CanBuyCar() || CanBuyGlove();
		}
	}
	public bool CanUpGrade()
	{
		if(true == PlayerData.instance.newBie || true == PlayerData.instance.newBieBuyMotor)
			return false;
			
		VehicleInfo curVehicle = PlayerData.instance.curVehicle;
		// Each attribute has its own level, so each loop step looks up the next level's row and
		// its own cost column j.
		for (int j = 0, count = 3; j < count; ++j)
		{
			int level = (int)curVehicle.attrLevel[j];
			VehicleLevelUpInfo lvUpInfo = instance.GetLevelUpInfo(curVehicle.id, level + 1);
			if (null != lvUpInfo && PlayerData.instance.gold >= lvUpInfo.consumeGold[j])
			{
				return true;
			}


		}
		return false;

	}
	public bool CanBuyCar()
	{
		int vehicleCount = instance._vehicleInfos.Count;
		for (int index = 1; index <= vehicleCount; ++index)
		{
			// Ids 1, 3 and 10 are never offered; a bike counts only if it is unowned, affordable
			// and its unlock level is reached.
			switch(index)
			{
				case 1:
				case 3:
				case 10:
				{
					continue;
				}
				default:
				{
					break;
				}
			}
			
			// GetVehicleInfo returns null for an id with no row, so every id from 1 to Count needs
			// a row.
			VehicleCfgInfo cfg = instance.GetVehicleInfo(index);
			VehicleInfo boughtInfo = PlayerData.instance.GetBoughtVehicle(cfg.id);
			if(null == boughtInfo && PlayerData.instance.gold >= cfg.gold && PlayerExpManager.instance.GetPlayerLever() >= cfg.level)
			{
				return true;
			}
		}
		return false;
	}
    public bool CanBuyGlove()
    {
        int gloveCount = GloveManager.instance._gloveInfos.Count;
        for (int index = 1; index <= gloveCount; ++index)
        {
            GloveCfgInfo cfg = GloveManager.instance.GetGloveInfo(index);
            GloveCfgInfo boughtInfo = PlayerData.instance.GetBoughtGlove(cfg.id);
            if (null == boughtInfo && PlayerData.instance.gold >= cfg.price )
            {
                return true;
            }
        }
        return false;
    }
	public GameObject LoadPreviewModel(VehicleCfgInfo cfg, Vector3 angles)
	{
		// The "_preview" prefab's own world position and rotation become its local pose under the
		// PreviewParent object; only the yaw is replaced by angles.y.
		GameObject bikeGo = Instantiate(Resources.Load("Model/Vehicle/" + cfg.prefab + "_preview") as GameObject);
		Vector3 pos = bikeGo.transform.position;
		Vector3 localEulerAngles = bikeGo.transform.eulerAngles;
		bikeGo.transform.parent = GameObject.FindGameObjectWithTag("PreviewParent").transform;
		bikeGo.transform.localPosition = pos;
		localEulerAngles.y = angles.y;
		bikeGo.transform.localEulerAngles = localEulerAngles;
		bikeGo.transform.localScale = Vector3.one;
		return bikeGo;
	}
}
