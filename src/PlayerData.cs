/*
 * Keeps the player's persistent progress and settings in one lazily created singleton. Most scalar
 * values (currency, counters, flags, timestamps) live in PlayerPrefs and are read back on every
 * property get. Unlocked level groups, unlocked special marks, bought vehicles and bought gloves
 * are held in lists and written together as one binary file under the persistent data path. The
 * instance getter creates the object, grants glove 1, then calls Load, which replaces the lists
 * from the file or seeds defaults when there is none. Unlock methods call Save after adding a new
 * entry; Buy and BuyGlove never call Save themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerData
{
	//playerprefs存储的key
	public static string FIRST_START_TIME_KEY="firstStartTime";
	public static string LAST_START_TIME_KEY="lastStartTime";
	public static string SPECAIL_PACKAGE_TIME_KEY="SpecailPackageTimeKey";
	public static string LUCKY_TASK_TIME_KEY="LuckyTaskTimeKey";
	public static string FREE_COIN_TIME_KEY="FreeCoinTimeKey";
	public static string FREE_COIN_INTERVAL_TIME_KEY="FreeCoinIntervalTimeKey";
	public static string TOTAL_FREE_COIN_KEY="TotalFreeCoin";
	public static string CONTINUE_START_DAY="continueStartDay";

	public static string USE_VEHICLE_KEY="UseVehicle";
	public static string USE_GLOVE_KEY="UseGlove";
	public static string LAST_SPECAIL_LEVEL="LastSpecailLevel";
	public static string LAST_MUILTPLAYER_LEVEL="LastMuiltPlayerLevel";

	public static string GOLD_KEY="GoldKey";
	public static string DIAMOND_KEY="DiamondKey";
	public static string LAST_LEVEL_TYPE_KEY="LastLevelTypeKey";
	public static string SAVE_BUILD_COLD_KEY="SaveBuildCodeKey";
	public static string LUCKY_MOTORID_KEY="LuckyMotorIdKey";
	public static string LUCKY_LEVELID_KEY="LuckyLevelIdKey";
	public static string LUCKY_MULTIPLE_KEY="LuckyMultipleKey";
	public static string ADD_MOTOR_LIFE_KEY="AddMotorLifeKey";
	public static string UNLOCK_MOTOR_KEY_KEY="UnlockMotorKeyKey";
	public static string TOTAL_GOLD_KEY="TotalGoldKey";
	public static string TOTAL_DIAMOND_KEY="TotalDiamondKey";
	public static string TOTAL_GAME_PLAYED_KEY="TotalGamePlayedKey";
	public static string TOTAL_CANCEL_PAY_KEY="TotalCancelPayKey";
	public static string TOTAL_OPEN_PAY_KEY="TotalOpenPayKey";
	public static string HAVA_SPECAIL_PACKAGE_KEY="HaveSpecailPackageKey";
	public static string FIRST_LUCKY_TASK_KEY="FirstLuckyTaskKey";
	public static string SHOW_SPECAIL_PACKAGE_KEY="ShowSpecailPackageKey";
	public static string SHOW_RECOMMEND_PACKAGE_KEY="ShowRecommendPackageKey";
	public static string TOTAL_CONSUME_KEY="TotalConsumeKey";
	public static string TOTAL_DISTANCE_KEY="TotalDistanceKey";
	public static string TOTAL_TIME_KEY="TotalTimeKey";
	public static string MAX_SPEED_KEY="MaxSpeedKey";
	public static string TOTAL_OVERTAKE_KEY="TotalOvertakeKey";
	public static string TOTAL_CRASH_KEY="TotalCrashKey";
	public static string TOTAL_CONTINUES_KEY="TotalContinuesKey";
	public static string PLAYER_EXP_KEY="PlayerExpKey";
	public static string PLAYER_NAME_KEY="PlayerNameKey";
	public static string CUR_LEVEL_KEY="CurLevelKey";
	public static string SHOW_UIDIFF="ShowUIDiff";
	public static string BEST_DISTANCE_KEY="BetDistanceKey";
	public static string TIMETRIAL_BEST_DISTANCE_KEY="TimetrialBetDistanceKey";
	public static string NEW_BIE_KEY="NewBieKey";
	public static string NEW_BIE_BUY_MOTOR_KEY="NewBieBuyMotorKey";
	public static string NO_ADS_KEY="NoAdsKey";
	public static string FIRST_SHOW_SPECIALIAP_KEY="FirstShowSpecialIapKey";
	public static string SHOW_SPECIALIAP_ICON_KEY="ShowSpecialIapIconKey";
	public static string CAN_BUY_GOLD_KEY="CanBuyGoldKey";
	public static string CAN_BUY_GOLD_11_KEY="CanBuyGold11Key";
	public static string CAN_BUY_GOLD_12_KEY="CanBuyGold12Key";
	public static string CAN_BUY_DIAMOND_KEY="CanBuyDiamondKey";
	public static string CAN_BUY_DIAMOND_14_KEY="CanBuyDiamond14Key";
	public static string CAN_BUY_DIAMOND_15_KEY="CanBuyDiamond15Key";
	public static string NOVICE_IAP_KEY="NoviceIapKey";
	public static string GOLD_PACKAGE_Iap_KEY="GoldPackageIapKey";
	public static string Gold_PACKAGE_TIME_KEY="GoldPackageTimeKey";
	public static string FIRSTONLEVELFAILEDKEY="FirstOnLevelFailedKey";
	public static string HAVEBUYDOUBLECOINKEY="HaveBuyDoubleCoinKey";
	public static string HAVEUPBIKEATTRIBUTE="HaveUpBikeAttribute";
	public static string GUIDEOVERTAKE="GuideOverTake";
	public static string CONTINUOUS_PASS_LEVEL_KEY="ContinuousPassLevelKey";
	public static string CAN_RATE_KEY="CanRateKey";
	public static string COMBO_WIN_COUNT_KEY="ComboWinCount";
	public static string FIRST_INTERSTITIAL_KEY="FirstInterstitial";
	public static string TRACK_LEVEL_FIRST_KEY="TRACK_LEVEL_KEY";
	public static string TRACK_LEVEL_TWICE_KEY="TRACK_LEVEL_ONCE_KEY";
	public static string DIAMOND_REVIVE_COUNT_KEY="DiamondReviveCount";
	public static string REVIVE_COUNT_KEY="ReviveCount";
	
	/// <summary>
	/// Save writes this value into saveBuildCode before writing the file. Load reads the
	/// special-mark section only when the stored code is 3 or more; otherwise it adds mark 11
	/// instead of reading it.
	/// </summary>
	public const int BUILD_CODE=4;
	
	/// <summary>
	/// Assigned only inside the instance getter, on first access.
	/// </summary>
	static PlayerData _instance;
	
	//数据
	
	//已购手套
	List<GloveCfgInfo> _boughtGloves=new List<GloveCfgInfo>();
	//已购摩托
	List<VehicleInfo> _boughtVehicles=new List<VehicleInfo>();
	//累计免费金币数
	ObscuredInt _totalFreeCoin;
	//当前使用的摩托
	int _curUseVehicle;
	//累计金币数
	ObscuredInt _gold;
	
	/// <summary>
	/// Raised by the gold setter with the new value after it has been written to PlayerPrefs.
	/// Reading gold never raises it.
	/// </summary>
	public Action<int> onChangeGold;
	//累计钻石数
	ObscuredInt _diamond;
	
	public Action<int> onChangeDiamond;
	
	/// <summary>
	/// Like the other Obscured backing fields, each getter overwrites this from PlayerPrefs on
	/// every read, so the pref is the real value and the field is only a working copy.
	/// </summary>
	ObscuredInt _lastLevelType;
	
	ObscuredInt _saveBuildCode;
	
	ObscuredInt _luckyMotorId;
	
	ObscuredInt _luckyLevelId;
	
	ObscuredInt _luckyMultiple;
	
	ObscuredInt _addMotorLife;
	
	ObscuredInt _unlockMotorKey;
	
	ObscuredInt _totalGold;
	
	ObscuredInt _totalDiamond;
	
	ObscuredInt _totalGamePlayed;
	
	ObscuredInt _totalCancelPayKey;
	
	ObscuredInt _totalOpenPayKey;

	bool _haveSpecailPackage;
	
	bool _firstLuckyTask=true;

	bool _showSpecailPackage;

	bool _showRecommendPackage;
	
	ObscuredFloat _totalConsume;
	
	ObscuredFloat _totalDistance;
	
	ObscuredInt _totalTime;

	ObscuredInt _maxSpeed;
	
	ObscuredInt _totalOvertake;

	ObscuredInt _totalCrash;

	ObscuredInt _totalContinues;
	
	ObscuredInt _playerExp;

	ObscuredString _playerName;

	ObscuredInt _curLevel;

	public Action<int> onChangeCurLevel;

	ObscuredBool _showUIdiff;

	ObscuredFloat _bestDistance;

	ObscuredFloat _timetrialBestDistance;
	
	bool _newBie=true;
	
	bool _newBieBuyMotor=false;
	
	bool _noAds;

	bool _firstShowSpecialIapKey=true;

	bool _showSpecialIapIcon;

	bool _canBuyGold=true;

	bool _canBuyGold11=true;

	bool _canBuyGold12=true;

	bool _canBuyDiamond=true;

	bool _canBuyDiamond14=true;
	
	bool _canBuyDiamond15=true;

	bool _noviceIap=true;

	bool _goldPackageIap;

	bool _canRage=true;
	
	bool _firstOnLevelFailed;
	
	bool _haveBuyDoubleCoin;
	
	bool _haveUpBikeAttribute;

	/// <summary>
	/// Special marks written as the last section of the save file. Load seeds mark 11 when there is
	/// no file or the stored build code is below 3.
	/// </summary>
	List<int> _unlockSpecilMark = new List<int>();

	/// <summary>
	/// Unlocked level group ids, kept free of duplicates by UnlockLevel. GetLastUnlockLevel reports
	/// the largest one, and a fresh Load with no file seeds group 1.
	/// </summary>
	List<int> _unlockLevel = new List<int>();
	
	/// <summary>
	/// Save and Load leave this at the last list entry written or read, which is not necessarily
	/// the largest group. Before either runs it starts at 1.
	/// </summary>
	public int curUnlockLevelGroup=1;
	/// <summary>
	/// Left at the last mark written or read by Save or Load, in the same way as
	/// curUnlockLevelGroup. It starts at 11.
	/// </summary>
	public int curUnlockSpecilMark=11;
	
	public bool guideToUpAttribute;
	
	bool _guideOverTake;

	public bool guideLuckyToMain;
	
	public bool onLuckyTask;
	
	public int totalLevelFailedCount;
	
	public int curFailedLevelGroup;

	public bool UseFreeBike;
	
	public bool BuyFreeBike;

	/// <summary>
	/// Held in memory only; nothing in this class writes it to PlayerPrefs.
	/// </summary>
	public int diamodReviveCount{
		get;
		set;
	}

	public int reviveCount{
		get;
		set;
	}
	
	public bool enterGame;
	public bool startLevel;

	public bool isRecommontBuy;
	public bool isGoldPackageBuy;

	public bool showNovicePacke;
	public bool showgoldPackage;
	
	public bool garageIapGetKey;

	public bool lvModelIapGetkey;

	public bool muiltplayerGetkey;

	public GameObject curPreviewMotor;

	public bool garageBuyGloveKey;

	public int garageBuyGloveId;

	public bool hudIsBuyingDiamond;

	public bool skipBuyingDiamond;

	public bool enterGarage;

	public bool buyBike;

	public bool garageBuyNovicePacage;

	public bool hudShowNative;

	/// <summary>
	/// Order matters here: glove 1 is added before Load runs. If a save file exists, Load clears
	/// _boughtGloves and refills it from the file, so glove 1 stays only if the file lists it. With
	/// no file, glove 1 remains. GloveManager.instance must already be usable on first access.
	/// </summary>
	public static PlayerData instance
	{
		get{
			if (_instance==null)
			{
				_instance=new PlayerData();
				_instance.BuyGlove(GloveManager.instance.GetGloveInfo(1));
				_instance.Load();
				
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Adds the config only when no owned glove has the same id. It returns the config on a new
	/// purchase and null on a duplicate. It neither charges currency nor saves. A null argument
	/// throws at the id access.
	/// </summary>
	public GloveCfgInfo BuyGlove(GloveCfgInfo gloveCfg)
	{
		if (GetBoughtGlove(gloveCfg.id)==null)
		{
			_boughtGloves.Add(gloveCfg);
			
			return gloveCfg;
		}
		return null;
	}

	/// <summary>
	/// Linear scan that returns the first owned glove with a matching id, or null.
	/// </summary>
	public GloveCfgInfo GetBoughtGlove(int id)
	{
		for(int i=0;i<_boughtGloves.Count;i++){
			if(_boughtGloves[i].id==id){
				return _boughtGloves[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Runs only when the config id is not yet owned. It builds the runtime vehicle from the config
	/// and sends an analytics event with the motor id and the highest unlocked level group. It then
	/// adds the vehicle to the list in memory without saving. It returns null for a vehicle already
	/// owned.
	/// </summary>
	public VehicleInfo Buy(VehicleCfgInfo vehicleCfg)
	{
		if (GetBoughtVehicle(vehicleCfg.id)==null)
		{
			VehicleInfo vehicle = vehicleCfg.CreateVehicle();
			
			// Buying any vehicle other than id 1 sets the persistent haveUpBikeAttribute flag to
			// true.
			if(vehicle.id!=1)
			{
				instance.haveUpBikeAttribute=true;
			}
			Dictionary<string,string> dic=new Dictionary<string, string>();
			// Concatenating with string.Empty turns the int ids into the string values the event
			// dictionary needs.
			dic["MotorId"]=vehicle.id+string.Empty;
			dic["CurLevel"]=GetLastUnlockLevel()+string.Empty;
			
			Umeng.Analytics.Event("BuyMotor",dic);
			_boughtVehicles.Add(vehicle);
			return vehicle;
		}
		return null;
	}
	
	public VehicleInfo GetBoughtVehicle(int id)
	{
		for(int i=0;i<_boughtVehicles.Count;i++){
			if(_boughtVehicles[i].id==id){
				return _boughtVehicles[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns null when the stored current vehicle id is not among the bought vehicles.
	/// </summary>
	public VehicleInfo curVehicle{
		get{
			return GetBoughtVehicle(curUseVehicle);
		}
	}

	/// <summary>
	/// A missing key yields the current UTC time. A stored string that fails to parse leaves time
	/// at 0, which FromFileTimeUtc maps to the file-time epoch.
	/// </summary>
	public DateTime firstStartTime{
		get{
			if(PlayerPrefs.HasKey(FIRST_START_TIME_KEY)){
				long time; long.TryParse(PlayerPrefs.GetString(FIRST_START_TIME_KEY), out time);
				return DateTime.FromFileTimeUtc((long)time);
				
			}else{
				return DateTime.UtcNow;
			}
		}
		// Acts only while the key is absent, so only the first assignment counts. It seeds the
		// other timers, then stores the value as both first and last start time.
		set{
			if(!PlayerPrefs.HasKey(FIRST_START_TIME_KEY)){
				// Random.Range with int arguments excludes the upper bound, giving 0..3. Adding 2
				// gives 2..5, and multiplying by 12 gives 24, 36, 48 or 60 hours before the
				// special package time.
				int randTime = (UnityEngine.Random.Range(0,4)+2)*12;
				instance.specailPackageTime = System.DateTime.Now.AddHours(randTime);
				instance.goldPackageTime = System.DateTime.Now;
				// Starting 24 hours in the past lets CanGetFReeCoin pass its 24-hour check right
				// away.
				instance.freeCoinTime=System.DateTime.Now.AddHours(-24);
				instance.freeCoinIntervalTime = System.DateTime.Now;
				instance.luckyTaskTime=DateTime.UtcNow;
				PlayerPrefs.SetString(FIRST_START_TIME_KEY,value.ToFileTimeUtc().ToString());
				PlayerPrefs.SetString(LAST_START_TIME_KEY,value.ToFileTimeUtc().ToString());
			}
		}
	}
	
	/// <summary>
	/// Falls back to the current UTC time when the key is missing, so the computed gap is then zero
	/// days.
	/// </summary>
	public DateTime lastPlayDay{
		get{
			if(PlayerPrefs.HasKey(LAST_START_TIME_KEY)){
				long time; long.TryParse(PlayerPrefs.GetString(LAST_START_TIME_KEY), out time);
				return DateTime.FromFileTimeUtc((long)time);
				
			}else{
				return DateTime.UtcNow;
			}
		}
		set{
			// TimeSpan.Days truncates toward zero. A value 23h59m later gives 0 and is not stored,
			// and an earlier value gives a negative count and is ignored. Only a whole day or more
			// moves the stored time forward.
			int daySpace=(value-lastPlayDay).Days;
			if(daySpace>0){
				PlayerPrefs.SetString(LAST_START_TIME_KEY,value.ToFileTimeUtc().ToString());	
			}
		}
	}
	
	/// <summary>
	/// A stored value comes back as UTC; a missing key gives local DateTime.Now.
	/// </summary>
	public DateTime specailPackageTime{
		get{
			if(PlayerPrefs.HasKey(SPECAIL_PACKAGE_TIME_KEY)){
				long time; long.TryParse(PlayerPrefs.GetString(SPECAIL_PACKAGE_TIME_KEY), out time);
				return DateTime.FromFileTimeUtc((long)time);
				
			}else{
				return System.DateTime.Now;
			}
		}
		set{
			PlayerPrefs.SetString(SPECAIL_PACKAGE_TIME_KEY,value.ToFileTimeUtc().ToString());
			
		}
	}

	public DateTime luckyTaskTime{
		get{
			if(PlayerPrefs.HasKey(LUCKY_TASK_TIME_KEY)){
				long time; long.TryParse(PlayerPrefs.GetString(LUCKY_TASK_TIME_KEY), out time);
				return DateTime.FromFileTimeUtc((long)time);
				
			}else{
				return DateTime.UtcNow;
			}
		}
		set{
			PlayerPrefs.SetString(LUCKY_TASK_TIME_KEY,value.ToFileTimeUtc().ToString());
			
		}
	}

	/// <summary>
	/// True only when fewer than 5 free coins have been taken, at least 24 hours have passed since
	/// freeCoinTime, and the current time is past freeCoinIntervalTime. Example: freeCoinTime 30
	/// hours ago with the interval time 1 hour ahead gives false until that hour passes.
	/// </summary>
	public bool CanGetFReeCoin()
	{
		if(totalFreeCoin<5)
		{
			System.DateTime curTime = DateTime.UtcNow;
			
			TimeSpan ts=curTime-freeCoinTime;
			
			if(ts.TotalHours>=24)
			{
				if((curTime-freeCoinIntervalTime).TotalSeconds>0){
					return true;
				}
			}
		}
		
		return false;
	}
	
	public DateTime freeCoinTime{
		get{
			if(PlayerPrefs.HasKey(FREE_COIN_TIME_KEY)){
				long time; long.TryParse(PlayerPrefs.GetString(FREE_COIN_TIME_KEY), out time);
				return DateTime.FromFileTimeUtc((long)time);
				
			}else{
				return System.DateTime.Now;
			}
		}
		set{
			PlayerPrefs.SetString(FREE_COIN_TIME_KEY,value.ToFileTimeUtc().ToString());
			
		}
	}
	
	public DateTime freeCoinIntervalTime{
		get{
			if(PlayerPrefs.HasKey(FREE_COIN_INTERVAL_TIME_KEY)){
				long time; long.TryParse(PlayerPrefs.GetString(FREE_COIN_INTERVAL_TIME_KEY), out time);
				return DateTime.FromFileTimeUtc((long)time);
				
			}else{
				return System.DateTime.Now;
			}
		}
		set{
			PlayerPrefs.SetString(FREE_COIN_INTERVAL_TIME_KEY,value.ToFileTimeUtc().ToString());
			
		}
	}
	
	/// <summary>
	/// Re-read from PlayerPrefs on every get, defaulting to 0, and written through on set.
	/// </summary>
	public int totalFreeCoin
	{
		get{
			if (PlayerPrefs.HasKey(TOTAL_FREE_COIN_KEY))
			{
				_totalFreeCoin=PlayerPrefs.GetInt(TOTAL_FREE_COIN_KEY);
			}
			else
			{
				_totalFreeCoin=0;
			}
			return _totalFreeCoin;
		}
		set{
			_totalFreeCoin=value;
			PlayerPrefs.SetInt(TOTAL_FREE_COIN_KEY,_totalFreeCoin);
		}
	}
		
	/// <summary>
	/// Works on whole days since lastPlayDay and does nothing when less than 24 hours have passed.
	/// A gap of exactly one whole day, 24 to under 48 hours, extends the streak. A longer gap
	/// resets the streak to 0 and calls DelectDailyKey(0).
	/// </summary>
	public void CalcContinueStartDay(){
		DateTime newTime = DateTime.UtcNow;
		int daySpace = (newTime-lastPlayDay).Days;
		if(daySpace>0){
			// Stored before the streak changes. daySpace is already positive here, so the
			// lastPlayDay setter does write it.
			lastPlayDay=newTime;
			if(daySpace==1){
				continueStartDay+=1;
				// Caps the streak at 4. Example: a stored streak of 4 and a return 30 hours later
				// gives 5, which is clamped back to 4 and triggers DelectDailyKey(5).
				if(continueStartDay>4){
					continueStartDay=4;
					DailyPrizeManager.instance.DelectDailyKey(5);
				}
			}else{
				continueStartDay=0;
				DailyPrizeManager.instance.DelectDailyKey(0);
			}
		}
	}
	
	/// <summary>
	/// Consecutive-day streak, 0 when never stored. CalcContinueStartDay keeps it between 0 and 4.
	/// </summary>
	public int continueStartDay{
		get{
			if(PlayerPrefs.HasKey(CONTINUE_START_DAY)){
				return PlayerPrefs.GetInt(CONTINUE_START_DAY);
			}else{
				return 0;
			}
		}
		set{
			PlayerPrefs.SetInt(CONTINUE_START_DAY,value);
		}
	}
	
	/// <summary>
	/// Defaults to vehicle id 1 when never set; curVehicle looks this id up among bought vehicles.
	/// </summary>
	public int curUseVehicle{
		get{
			if(PlayerPrefs.HasKey(USE_VEHICLE_KEY)){
				
				return PlayerPrefs.GetInt(USE_VEHICLE_KEY);
			}else{
				return 1;
			}
		}
		set{
			PlayerPrefs.SetInt(USE_VEHICLE_KEY,value);
		}
	}
	
	/// <summary>
	/// Defaults to glove id 1, the glove granted in the instance getter.
	/// </summary>
	public int curUseGlove{
		get{
			if(PlayerPrefs.HasKey(USE_GLOVE_KEY)){
				
				return PlayerPrefs.GetInt(USE_GLOVE_KEY);
			}else{
				return 1;
			}
		}
		set{
			PlayerPrefs.SetInt(USE_GLOVE_KEY,value);
		}
	}
	
	/// <summary>
	/// Returns 111 until a value has been stored.
	/// </summary>
	public int lastSpecilLevel{
		get{
			if(PlayerPrefs.HasKey(LAST_SPECAIL_LEVEL)){
				return PlayerPrefs.GetInt(LAST_SPECAIL_LEVEL);
			}else{
				return 111;
			}
		}
		set{
			PlayerPrefs.SetInt(LAST_SPECAIL_LEVEL,value);
		}
	}

	/// <summary>
	/// Returns 101 until a value has been stored.
	/// </summary>
	public int lastMuiltPlayerlevel{
		get{
			if(PlayerPrefs.HasKey(LAST_MUILTPLAYER_LEVEL)){
				return PlayerPrefs.GetInt(LAST_MUILTPLAYER_LEVEL);
			}else{
				return 101;
			}
		}
		set{
			PlayerPrefs.SetInt(LAST_MUILTPLAYER_LEVEL,value);
		}
	}

	/// <summary>
	/// A fresh install reads 1000, but that default is not written until the first set. The setter
	/// writes first and then notifies onChangeGold.
	/// </summary>
	public int gold
	{
		get{
			if (PlayerPrefs.HasKey(GOLD_KEY))
			{
				_gold=PlayerPrefs.GetInt(GOLD_KEY);
			}
			else
			{
				_gold=1000;
			}
			return _gold;
		}
		set
		{
			_gold=value;
			PlayerPrefs.SetInt(GOLD_KEY,_gold);
			if(onChangeGold!=null){
				onChangeGold(_gold);
			}
		}
	}

	/// <summary>
	/// Defaults to 0. The setter writes first, then notifies onChangeDiamond with the new value.
	/// </summary>
	public int diamond
	{
		get{
			if (PlayerPrefs.HasKey(DIAMOND_KEY))
			{
				_diamond=PlayerPrefs.GetInt(DIAMOND_KEY);
			}
			else
			{
				_diamond=0;
			}
			return _diamond;
		}
		set
		{
			_diamond=value;
			PlayerPrefs.SetInt(DIAMOND_KEY,_diamond);
			if(onChangeDiamond!=null){
				onChangeDiamond(_diamond);
			}
		}
	}

	public int lastLevelType
	{
		get{
			if (PlayerPrefs.HasKey(LAST_LEVEL_TYPE_KEY))
			{
				_lastLevelType=PlayerPrefs.GetInt(LAST_LEVEL_TYPE_KEY);
			}
			else
			{
				_lastLevelType=0;
			}
			
			
			return _lastLevelType;
		}
		set
		{
			_lastLevelType=value;
			PlayerPrefs.SetInt(LAST_LEVEL_TYPE_KEY,_lastLevelType);
		}
	}

	/// <summary>
	/// Reads 0 when never set, so a save file present without this key takes Load's branch for
	/// codes below 3 and skips the special-mark section.
	/// </summary>
	public int saveBuildCode
	{
		get{
			if (PlayerPrefs.HasKey(SAVE_BUILD_COLD_KEY))
			{
				_saveBuildCode=PlayerPrefs.GetInt(SAVE_BUILD_COLD_KEY);
			}
			else
			{
				_saveBuildCode=0;
			}
			
			
			return _saveBuildCode;
		}
		set
		{
			_saveBuildCode=value;
			PlayerPrefs.SetInt(SAVE_BUILD_COLD_KEY,_saveBuildCode);
		}
	}

	public int luckyMotorId
	{
		get{
			if (PlayerPrefs.HasKey(LUCKY_MOTORID_KEY))
			{
				_luckyMotorId=PlayerPrefs.GetInt(LUCKY_MOTORID_KEY);
			}
			else
			{
				_luckyMotorId=0;
			}
			
			
			return _luckyMotorId;
		}
		set
		{
			_luckyMotorId=value;
			PlayerPrefs.SetInt(LUCKY_MOTORID_KEY,_luckyMotorId);
		}
	}

	public int luckyLevelId
	{
		get{
			if (PlayerPrefs.HasKey(LUCKY_LEVELID_KEY))
			{
				_luckyLevelId=PlayerPrefs.GetInt(LUCKY_LEVELID_KEY);
			}
			else
			{
				_luckyLevelId=0;
			}
			
			
			return _luckyLevelId;
		}
		set
		{
			_luckyLevelId=value;
			PlayerPrefs.SetInt(LUCKY_LEVELID_KEY,_luckyLevelId);
		}
	}

	/// <summary>
	/// Defaults to 1 rather than 0 when never stored.
	/// </summary>
	public int luckyMultiple
	{
		get{
			if (PlayerPrefs.HasKey(LUCKY_MULTIPLE_KEY))
			{
				_luckyMultiple=PlayerPrefs.GetInt(LUCKY_MULTIPLE_KEY);
			}
			else
			{
				_luckyMultiple=1;
			}
			return _luckyMultiple;
		}
		set
		{
			_luckyMultiple=value;
			PlayerPrefs.SetInt(LUCKY_MULTIPLE_KEY,_luckyMultiple);
		}
	}

	public int addMotorLife
	{
		get{
			if (PlayerPrefs.HasKey(ADD_MOTOR_LIFE_KEY))
			{
				_addMotorLife=PlayerPrefs.GetInt(ADD_MOTOR_LIFE_KEY);
			}
			else
			{
				_addMotorLife=0;
			}
			return _addMotorLife;
		}
		set
		{
			_addMotorLife=value;
			PlayerPrefs.SetInt(ADD_MOTOR_LIFE_KEY,_addMotorLife);
		}
	}

	public int unlockMotorKey
	{
		get{
			if (PlayerPrefs.HasKey(UNLOCK_MOTOR_KEY_KEY))
			{
				_unlockMotorKey=PlayerPrefs.GetInt(UNLOCK_MOTOR_KEY_KEY);
			}
			else
			{
				_unlockMotorKey=0;
			}
			return _unlockMotorKey;
		}
		set
		{
			_unlockMotorKey=value;
			PlayerPrefs.SetInt(UNLOCK_MOTOR_KEY_KEY,_unlockMotorKey);
		}
	}

	/// <summary>
	/// Defaults to 10 rather than 0 when never stored.
	/// </summary>
	public int totalGold
	{
		get{
			if (PlayerPrefs.HasKey(TOTAL_GOLD_KEY))
			{
				_totalGold=PlayerPrefs.GetInt(TOTAL_GOLD_KEY);
			}
			else
			{
				_totalGold=10;
			}
			return _totalGold;
		}
		set
		{
			_totalGold=value;
			PlayerPrefs.SetInt(TOTAL_GOLD_KEY,_totalGold);
		}
	}

	public int totalDiamond
	{
		get{
			if (PlayerPrefs.HasKey(TOTAL_DIAMOND_KEY))
			{
				_totalDiamond=PlayerPrefs.GetInt(TOTAL_DIAMOND_KEY);
			}
			else
			{
				_totalDiamond=0;
			}
			return _totalDiamond;
		}
		set
		{
			_totalDiamond=value;
			PlayerPrefs.SetInt(TOTAL_DIAMOND_KEY,_totalDiamond);
		}
	}

	public int totalGamePlayed
	{
		get{
			if (PlayerPrefs.HasKey(TOTAL_GAME_PLAYED_KEY))
			{
				_totalGamePlayed=PlayerPrefs.GetInt(TOTAL_GAME_PLAYED_KEY);
			}
			else
			{
				_totalGamePlayed=0;
			}
			return _totalGamePlayed;
		}
		set
		{
			_totalGamePlayed=value;
			PlayerPrefs.SetInt(TOTAL_GAME_PLAYED_KEY,_totalGamePlayed);
		}
	}

	public int totalCancelPayKey
	{
		get{
			if (PlayerPrefs.HasKey(TOTAL_CANCEL_PAY_KEY))
			{
				_totalCancelPayKey=PlayerPrefs.GetInt(TOTAL_CANCEL_PAY_KEY);
			}
			else
			{
				_totalCancelPayKey=0;
			}
			return _totalCancelPayKey;
		}
		set
		{
			_totalCancelPayKey=value;
			PlayerPrefs.SetInt(TOTAL_CANCEL_PAY_KEY,_totalCancelPayKey);
		}
	}

	public int totalOpenPayKey
	{
		get{
			if (PlayerPrefs.HasKey(TOTAL_OPEN_PAY_KEY))
			{
				_totalOpenPayKey=PlayerPrefs.GetInt(TOTAL_OPEN_PAY_KEY);
			}
			else
			{
				_totalOpenPayKey=0;
			}
			return _totalOpenPayKey;
		}
		set
		{
			_totalOpenPayKey=value;
			PlayerPrefs.SetInt(TOTAL_OPEN_PAY_KEY,_totalOpenPayKey);
		}
	}

	/// <summary>
	/// Booleans are stored as 1 or 0. This one is true only when the key exists and holds 1, so it
	/// defaults to false.
	/// </summary>
	public bool haveSpecailPackage
	{
		get{
			if (PlayerPrefs.HasKey(HAVA_SPECAIL_PACKAGE_KEY)&&PlayerPrefs.GetInt(HAVA_SPECAIL_PACKAGE_KEY)==1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		set
		{
			PlayerPrefs.SetInt(HAVA_SPECAIL_PACKAGE_KEY,value?1:0);
		}
	}
	
	/// <summary>
	/// Reverse of the pattern above: it is false only when the key exists and holds something other
	/// than 1, so it defaults to true.
	/// </summary>
	public bool firstLuckyTask
	{
		get{
			if (PlayerPrefs.HasKey(FIRST_LUCKY_TASK_KEY)&&PlayerPrefs.GetInt(FIRST_LUCKY_TASK_KEY)!=1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		set
		{
			PlayerPrefs.SetInt(FIRST_LUCKY_TASK_KEY,value?1:0);
		}
	}

	public bool showSpecailPackage
	{
		get{
			if (PlayerPrefs.HasKey(SHOW_SPECAIL_PACKAGE_KEY)&&PlayerPrefs.GetInt(SHOW_SPECAIL_PACKAGE_KEY)==1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		set
		{
			PlayerPrefs.SetInt(SHOW_SPECAIL_PACKAGE_KEY,value?1:0);
		}
	}

	public bool showRecommendPackage
	{
		get{
			if (PlayerPrefs.HasKey(SHOW_RECOMMEND_PACKAGE_KEY)&&PlayerPrefs.GetInt(SHOW_RECOMMEND_PACKAGE_KEY)==1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		set
		{
			PlayerPrefs.SetInt(SHOW_RECOMMEND_PACKAGE_KEY,value?1:0);
		}
	}

	/// <summary>
	/// Stored as a float pref, defaulting to 0.
	/// </summary>
	public float totalConsume
	{
		get{
			if (PlayerPrefs.HasKey(TOTAL_CONSUME_KEY))
			{
				_totalConsume=PlayerPrefs.GetFloat(TOTAL_CONSUME_KEY);
			}
			else
			{
				_totalConsume=0;
			}
			return _totalConsume;
		}
		set
		{
			_totalConsume=value;
			PlayerPrefs.SetFloat(TOTAL_CONSUME_KEY,_totalConsume);
		}
	}

	public float totalDistance
	{
		get{
			if (PlayerPrefs.HasKey(TOTAL_DISTANCE_KEY))
			{
				_totalDistance=PlayerPrefs.GetFloat(TOTAL_DISTANCE_KEY);
			}
			else
			{
				_totalDistance=0;
			}
			return _totalDistance;
		}
		set
		{
			_totalDistance=value;
			PlayerPrefs.SetFloat(TOTAL_DISTANCE_KEY,_totalDistance);
		}
	}

	public int totalTime
	{
		get{
			if (PlayerPrefs.HasKey(TOTAL_TIME_KEY))
			{
				_totalTime=PlayerPrefs.GetInt(TOTAL_TIME_KEY);
			}
			else
			{
				_totalTime=0;
			}
			return _totalTime;
		}
		set
		{
			_totalTime=value;
			PlayerPrefs.SetInt(TOTAL_TIME_KEY,_totalTime);
		}
	}

	public int maxSpeed
	{
		get{
			if (PlayerPrefs.HasKey(MAX_SPEED_KEY))
			{
				_maxSpeed=PlayerPrefs.GetInt(MAX_SPEED_KEY);
			}
			else
			{
				_maxSpeed=0;
			}
			return _maxSpeed;
		}
		set
		{
			_maxSpeed=value;
			PlayerPrefs.SetInt(MAX_SPEED_KEY,_maxSpeed);
		}
	}

	public int totalOvertake
	{
		get{
			if (PlayerPrefs.HasKey(TOTAL_OVERTAKE_KEY))
			{
				_totalOvertake=PlayerPrefs.GetInt(TOTAL_OVERTAKE_KEY);
			}
			else
			{
				_totalOvertake=0;
			}
			return _totalOvertake;
		}
		set
		{

			_totalOvertake=value;
			PlayerPrefs.SetInt(TOTAL_OVERTAKE_KEY,_totalOvertake);
		}
	}

	public int totalCrash
	{
		get{
			if (PlayerPrefs.HasKey(TOTAL_CRASH_KEY))
			{
				_totalCrash=PlayerPrefs.GetInt(TOTAL_CRASH_KEY);
			}
			else
			{
				_totalCrash=0;
			}
			return _totalCrash;
		}
		set
		{
			_totalCrash=value;
			PlayerPrefs.SetInt(TOTAL_CRASH_KEY,_totalCrash);
		}
	}

	public int totalContinues
	{
		get{
			if (PlayerPrefs.HasKey(TOTAL_CONTINUES_KEY))
			{
				_totalContinues=PlayerPrefs.GetInt(TOTAL_CONTINUES_KEY);
			}
			else
			{
				_totalContinues=0;
			}
			return _totalContinues;
		}
		set
		{
			_totalContinues=value;
			PlayerPrefs.SetInt(TOTAL_CONTINUES_KEY,_totalContinues);
		}
	}

	public int playerExp
	{
		get{
			if (PlayerPrefs.HasKey(PLAYER_EXP_KEY))
			{
				_playerExp=PlayerPrefs.GetInt(PLAYER_EXP_KEY);
			}
			else
			{
				_playerExp=0;
			}
			return _playerExp;
		}
		set
		{
			_playerExp=value;
			PlayerPrefs.SetInt(PLAYER_EXP_KEY,_playerExp);
		}
	}

	public string playerName
	{
		get{
			if (PlayerPrefs.HasKey(PLAYER_NAME_KEY))
			{
				_playerName=PlayerPrefs.GetString(PLAYER_NAME_KEY);
			}
			else
			{
				_playerName=string.Empty;
			}
			return _playerName;
		}
		set
		{
			_playerName=value;
			PlayerPrefs.SetString(PLAYER_NAME_KEY,_playerName);
		}
	}

	/// <summary>
	/// Defaults to level 1. The setter writes first, then notifies onChangeCurLevel.
	/// </summary>
	public int curLevel
	{
		get{
			if (PlayerPrefs.HasKey(CUR_LEVEL_KEY))
			{
				_curLevel=PlayerPrefs.GetInt(CUR_LEVEL_KEY);
			}
			else
			{
				_curLevel=1;
			}
			return _curLevel;
		}
		set
		{
			_curLevel=value;
			PlayerPrefs.SetInt(CUR_LEVEL_KEY,_curLevel);
			if(onChangeCurLevel!=null){
				onChangeCurLevel(_curLevel);
			}
		}
	}

	/// <summary>
	/// Defaults to true; it is false only when a stored value differs from 1. The getter also
	/// refreshes the obscured field.
	/// </summary>
	public bool showUIdiff
	{
		get{
			if (PlayerPrefs.HasKey(SHOW_UIDIFF)&&PlayerPrefs.GetInt(SHOW_UIDIFF)!=1)
			{
				_showUIdiff=false;
			}
			else
			{
				_showUIdiff=true;
			}
			return _showUIdiff;
		}
		set
		{
			_showUIdiff=value;
			PlayerPrefs.SetInt(SHOW_UIDIFF,_showUIdiff?1:0);
		}
	}

	public float bestDistance
	{
		get{
			if (PlayerPrefs.HasKey(BEST_DISTANCE_KEY))
			{
				_bestDistance=PlayerPrefs.GetFloat(BEST_DISTANCE_KEY);
			}
			else
			{
				_bestDistance=0;
			}
			return _bestDistance;
		}
		set
		{
			_bestDistance=value;
			PlayerPrefs.SetFloat(BEST_DISTANCE_KEY,_bestDistance);
		}
	}

	public float timetrialBestDistance
	{
		get{
			if (PlayerPrefs.HasKey(TIMETRIAL_BEST_DISTANCE_KEY))
			{
				_timetrialBestDistance=PlayerPrefs.GetFloat(TIMETRIAL_BEST_DISTANCE_KEY);
			}
			else
			{
				_timetrialBestDistance=0;
			}
			return _timetrialBestDistance;
		}
		set
		{
			_timetrialBestDistance=value;
			PlayerPrefs.SetFloat(TIMETRIAL_BEST_DISTANCE_KEY,_timetrialBestDistance);
		}
	}

	/// <summary>
	/// Defaults to true until a value other than 1 is stored.
	/// </summary>
	public bool newBie
	{
		get{
			if (PlayerPrefs.HasKey(NEW_BIE_KEY)&&PlayerPrefs.GetInt(NEW_BIE_KEY)!=1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		set
		{
			PlayerPrefs.SetInt(NEW_BIE_KEY,value?1:0);
		}
	}

	public bool newBieBuyMotor
	{
		get{
			if (PlayerPrefs.HasKey(NEW_BIE_BUY_MOTOR_KEY)&&PlayerPrefs.GetInt(NEW_BIE_BUY_MOTOR_KEY)==1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		set
		{
			PlayerPrefs.SetInt(NEW_BIE_BUY_MOTOR_KEY,value?1:0);
		}
	}

	public bool noAds
	{
		get{
			if (PlayerPrefs.HasKey(NO_ADS_KEY)&&PlayerPrefs.GetInt(NO_ADS_KEY)==1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		set
		{
			PlayerPrefs.SetInt(NO_ADS_KEY,value?1:0);
		}
	}

	public bool firstShowSpecialIapKey
	{
		get{
			if (PlayerPrefs.HasKey(FIRST_SHOW_SPECIALIAP_KEY)&&PlayerPrefs.GetInt(FIRST_SHOW_SPECIALIAP_KEY)!=1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		set
		{
			PlayerPrefs.SetInt(FIRST_SHOW_SPECIALIAP_KEY,value?1:0);
		}
	}

	public bool showSpecialIapIcon
	{
		get{
			if (PlayerPrefs.HasKey(SHOW_SPECIALIAP_ICON_KEY)&&PlayerPrefs.GetInt(SHOW_SPECIALIAP_ICON_KEY)==1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		set
		{
			PlayerPrefs.SetInt(SHOW_SPECIALIAP_ICON_KEY,value?1:0);
		}
	}

	/// <summary>
	/// This and the other canBuy flags default to true and turn false only when 0 or another non-1
	/// value is stored.
	/// </summary>
	public bool canBuyGold
	{
		get{
			if (PlayerPrefs.HasKey(CAN_BUY_GOLD_KEY)&&PlayerPrefs.GetInt(CAN_BUY_GOLD_KEY)!=1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		set
		{
			PlayerPrefs.SetInt(CAN_BUY_GOLD_KEY,value?1:0);
		}
	}
	
	public bool canBuyGold11
	{
		get{
			if (PlayerPrefs.HasKey(CAN_BUY_GOLD_11_KEY)&&PlayerPrefs.GetInt(CAN_BUY_GOLD_11_KEY)!=1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		set
		{
			PlayerPrefs.SetInt(CAN_BUY_GOLD_11_KEY,value?1:0);
		}
	}
	
	public bool canBuyGold12
	{
		get{
			if (PlayerPrefs.HasKey(CAN_BUY_GOLD_12_KEY)&&PlayerPrefs.GetInt(CAN_BUY_GOLD_12_KEY)!=1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		set
		{
			PlayerPrefs.SetInt(CAN_BUY_GOLD_12_KEY,value?1:0);
		}
	}
	
	public bool canBuyDiamond
	{
		get{
			if (PlayerPrefs.HasKey(CAN_BUY_DIAMOND_KEY)&&PlayerPrefs.GetInt(CAN_BUY_DIAMOND_KEY)!=1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		set
		{
			PlayerPrefs.SetInt(CAN_BUY_DIAMOND_KEY,value?1:0);
		}
	}
	
	public bool canBuyDiamond14
	{
		get{
			if (PlayerPrefs.HasKey(CAN_BUY_DIAMOND_14_KEY)&&PlayerPrefs.GetInt(CAN_BUY_DIAMOND_14_KEY)!=1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		set
		{
			PlayerPrefs.SetInt(CAN_BUY_DIAMOND_14_KEY,value?1:0);
		}
	}
	
	public bool canBuyDiamond15
	{
		get{
			if (PlayerPrefs.HasKey(CAN_BUY_DIAMOND_15_KEY)&&PlayerPrefs.GetInt(CAN_BUY_DIAMOND_15_KEY)!=1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		set
		{
			PlayerPrefs.SetInt(CAN_BUY_DIAMOND_15_KEY,value?1:0);
		}
	}
	
	/// <summary>
	/// Defaults to true until a non-1 value is stored.
	/// </summary>
	public bool noviceIap
	{
		get{
			if (PlayerPrefs.HasKey(NOVICE_IAP_KEY)&&PlayerPrefs.GetInt(NOVICE_IAP_KEY)!=1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		set
		{
			PlayerPrefs.SetInt(NOVICE_IAP_KEY,value?1:0);
		}
	}
	
	/// <summary>
	/// Defaults to false; true only when 1 is stored.
	/// </summary>
	public bool goldPackageIap
	{
		get{
			if (PlayerPrefs.HasKey(GOLD_PACKAGE_Iap_KEY)&&PlayerPrefs.GetInt(GOLD_PACKAGE_Iap_KEY)==1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		set
		{
			PlayerPrefs.SetInt(GOLD_PACKAGE_Iap_KEY,value?1:0);
		}
	}

	/// <summary>
	/// Returns local DateTime.Now when missing, like specailPackageTime, and the stored UTC file
	/// time otherwise.
	/// </summary>
	public DateTime goldPackageTime{
		get{
			if(PlayerPrefs.HasKey(Gold_PACKAGE_TIME_KEY)){
				long time; long.TryParse(PlayerPrefs.GetString(Gold_PACKAGE_TIME_KEY), out time);
				return DateTime.FromFileTimeUtc((long)time);
				
			}else{
				return System.DateTime.Now;
			}
		}
		set{
			PlayerPrefs.SetString(Gold_PACKAGE_TIME_KEY,value.ToFileTimeUtc().ToString());
			
		}
	}
	
	public bool firstOnLevelFailed
	{
		get{
			if (PlayerPrefs.HasKey(FIRSTONLEVELFAILEDKEY)&&PlayerPrefs.GetInt(FIRSTONLEVELFAILEDKEY)==1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		set
		{
			PlayerPrefs.SetInt(FIRSTONLEVELFAILEDKEY,value?1:0);
		}
	}
	
	public bool haveBuyDoubleCoin
	{
		get{
			if (PlayerPrefs.HasKey(HAVEBUYDOUBLECOINKEY)&&PlayerPrefs.GetInt(HAVEBUYDOUBLECOINKEY)==1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		set
		{
			PlayerPrefs.SetInt(HAVEBUYDOUBLECOINKEY,value?1:0);
		}
	}
	
	public bool haveUpBikeAttribute
	{
		get{
			if (PlayerPrefs.HasKey(HAVEUPBIKEATTRIBUTE)&&PlayerPrefs.GetInt(HAVEUPBIKEATTRIBUTE)==1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		set
		{
			PlayerPrefs.SetInt(HAVEUPBIKEATTRIBUTE,value?1:0);
		}
	}
	
	public bool guideOverTake
	{
		get{
			if (PlayerPrefs.HasKey(GUIDEOVERTAKE)&&PlayerPrefs.GetInt(GUIDEOVERTAKE)==1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		set
		{
			PlayerPrefs.SetInt(GUIDEOVERTAKE,value?1:0);
		}
	}
	
	/// <summary>
	/// Defaults to 0 and is written through on every set.
	/// </summary>
	public int continuousPassLevelCount
	{
		get
		{
			if(PlayerPrefs.HasKey(CONTINUOUS_PASS_LEVEL_KEY))
			{
				return PlayerPrefs.GetInt(CONTINUOUS_PASS_LEVEL_KEY);
			}else{
				return 0;
			}
		}
		set
		{
			PlayerPrefs.SetInt(CONTINUOUS_PASS_LEVEL_KEY,value);
		}
	}

	/// <summary>
	/// Defaults to true until a non-1 value is stored.
	/// </summary>
	public bool canRate
	{
		get
		{
			if (PlayerPrefs.HasKey(CAN_RATE_KEY)&&PlayerPrefs.GetInt(CAN_RATE_KEY)!=1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		set
		{
			PlayerPrefs.SetInt(CAN_RATE_KEY,value?1:0);
		}
	}
	
	public int comboWinCount
	{
		get{
			if (PlayerPrefs.HasKey(COMBO_WIN_COUNT_KEY))
			{
				return PlayerPrefs.GetInt(COMBO_WIN_COUNT_KEY);
			}
			else
			{
				return 0;
			}
		}
		
		set
		{
			PlayerPrefs.SetInt(COMBO_WIN_COUNT_KEY,value);
		}
	}

	/// <summary>
	/// The key's presence alone is the flag. The setter ignores value and always writes 1, so
	/// assigning false still makes the getter return true afterwards.
	/// </summary>
	public bool firstInterst{
		get{
			return PlayerPrefs.HasKey(FIRST_INTERSTITIAL_KEY);
		}
		set{
			PlayerPrefs.SetInt(FIRST_INTERSTITIAL_KEY,1);
		}
	}

	/// <summary>
	/// Presence flag: any assignment, true or false, creates the key, and the getter then returns
	/// true.
	/// </summary>
	public bool trackLevelFirst{
		get{
			return PlayerPrefs.HasKey(TRACK_LEVEL_FIRST_KEY);
		}
		set{
			PlayerPrefs.SetInt(TRACK_LEVEL_FIRST_KEY,1);
		}
	}

	/// <summary>
	/// Same presence-only rule as trackLevelFirst, with its own key.
	/// </summary>
	public bool trackLevelTwice{
		get{
			return PlayerPrefs.HasKey(TRACK_LEVEL_TWICE_KEY);
		}
		set{
			PlayerPrefs.SetInt(TRACK_LEVEL_TWICE_KEY,1);
		}
	}

	/// <summary>
	/// Keeps one counter per iap id under the prefix plus id, for example id 3 gives
	/// "Succ_IapID_3". The first call stores 1, later calls add 1, and the method returns the new
	/// count.
	/// </summary>
	public int ADDPaySuccessCountWithIapID(int iapID)
	{
		string key = PAYSUCCESS+iapID;
		
		if (PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key,PlayerPrefs.GetInt(key)+1);
		}
		else
		{
			PlayerPrefs.SetInt(key,1);
		}
		return PlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// Same counter scheme as ADDPaySuccessCountWithIapID, using the PAYFAIL prefix.
	/// </summary>
	public int ADDPayFailedCountWithIapID(int iapID)
	{
		string key = PAYFAIL+iapID;
		
		if (PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key,PlayerPrefs.GetInt(key)+1);
		}
		else
		{
			PlayerPrefs.SetInt(key,1);
		}
		return PlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// Per-id counter under the SYSTEMOPENPACKAGE prefix; it returns the count after incrementing.
	/// </summary>
	public int ADDSystemOpenPackageCountWithID(int iapID)
	{
		string key = SYSTEMOPENPACKAGE+iapID;
		
		if (PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key,PlayerPrefs.GetInt(key)+1);
		}
		else
		{
			PlayerPrefs.SetInt(key,1);
		}
		return PlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// Per-id counter under the PLAYEROPENPACKAGE prefix; it returns the count after incrementing.
	/// </summary>
	public int ADDPlayerOpenPackageCountWithID(int iapID)
	{
		string key = PLAYEROPENPACKAGE+iapID;
		
		if (PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key,PlayerPrefs.GetInt(key)+1);
		}
		else
		{
			PlayerPrefs.SetInt(key,1);
		}
		return PlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// Per-id counter under the PLAYERCLOSEPACKAGE prefix; it returns the count after incrementing.
	/// </summary>
	public int ADDPlayerClosePackageCountWithID(int iapID)
	{
		string key = PLAYERCLOSEPACKAGE+iapID;
		
		if (PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key,PlayerPrefs.GetInt(key)+1);
		}
		else
		{
			PlayerPrefs.SetInt(key,1);
		}
		return PlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// Key prefixes for the per-id counters above. The numeric id is appended directly with no
	/// separator.
	/// </summary>
	public const string PAYSUCCESS="Succ_IapID_";
	public const string PAYFAIL="Fail_IapID_";
	
	public const string SYSTEMOPENPACKAGE="System_Open_PackageID_";
	public const string PLAYEROPENPACKAGE="Player_Open_PackageID_";
	public const string PLAYERCLOSEPACKAGE="Player_Close_PackageID_";

	/// <summary>
	/// A mark already present returns early without saving. A new mark is added and the whole save
	/// file is rewritten.
	/// </summary>
	public void UnlockSpecilMark(int mark)
	{
		if(_unlockSpecilMark.Contains(mark))
		{
			return;
		}
		_unlockSpecilMark.Add(mark);
		Save();
	}
	
	public bool IsUnlockSpecilMark(int mark)
	{
		return _unlockSpecilMark.Contains(mark);
	}

	/// <summary>
	/// A duplicate group id returns early without saving. A new id is added and the whole save file
	/// is rewritten.
	/// </summary>
	public void UnlockLevel(int groupId)
	{
		if(_unlockLevel.Contains(groupId))
		{
			return;
		}
		_unlockLevel.Add(groupId);
		Save();
	}
	
	public bool IsUnlock(int groupId)
	{
		return _unlockLevel.Contains(groupId);
	}
	
	/// <summary>
	/// Returns the largest unlocked group but never less than 1, so an empty list gives 1. Example:
	/// [1, 3, 2] gives 3.
	/// </summary>
	public int GetLastUnlockLevel()
	{
		int result=1;
		foreach(int i in _unlockLevel)
		{
			if(i>result)
			{
				result=i;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Writes four count-prefixed sections in a fixed order: level groups, vehicles, glove ids and
	/// special marks. Load must read them in the same order.
	/// </summary>
	public void Save()
	{
		// Set before writing so that a later Load knows this file includes the special-mark
		// section.
		saveBuildCode=BUILD_CODE;
		
		string savePath=Application.persistentDataPath+"/save.dat";
		
		FileStream fileStream=new FileStream(savePath,FileMode.OpenOrCreate);
		
		BinaryWriter bw = new BinaryWriter(fileStream);
		
		bw.Write(_unlockLevel.Count);
		
		for(int i=0;i<_unlockLevel.Count;i++)
		{
			// Leaves curUnlockLevelGroup at the last entry written.
			curUnlockLevelGroup=_unlockLevel[i];
			
			bw.Write(_unlockLevel[i]);
			
		}
		
		bw.Write(_boughtVehicles.Count);
		
		for(int i=0;i<_boughtVehicles.Count;i++)
		{
			// Each vehicle serializes itself; VehicleInfo.Load must consume exactly what
			// VehicleInfo.Save writes or the sections after it go out of step.
			_boughtVehicles[i].Save(bw);
		}
		
		bw.Write(_boughtGloves.Count);
		
	    for (int i=0;i<_boughtGloves.Count;i++)
	    {
	    	// Gloves are saved by id only; Load rebuilds each entry through
	    	// GloveManager.GetGloveInfo.
	    	bw.Write(_boughtGloves[i].id);
	    }
		
		bw.Write(_unlockSpecilMark.Count);
		
		for(int i=0;i<_unlockSpecilMark.Count;i++)
		{
			curUnlockSpecilMark=_unlockSpecilMark[i];
			
			bw.Write(_unlockSpecilMark[i]);
		}
		
		fileStream.Flush();
		fileStream.Close();
	}
	
	
	/// <summary>
	/// With a file, all four lists are cleared and refilled, replacing anything added before the
	/// call, including the glove granted in the instance getter. Without a file, only level group 1
	/// and mark 11 are seeded, and vehicles and gloves are left as they are.
	/// </summary>
	public void Load()
	{
		string savePath=Application.persistentDataPath+"/save.dat";
		
		if(File.Exists(savePath))
		{
			_unlockLevel.Clear();
			_unlockSpecilMark.Clear();
			_boughtVehicles.Clear();
			_boughtGloves.Clear();
			
			FileStream fileStream=new FileStream(savePath,FileMode.OpenOrCreate);
			
			BinaryReader br=new BinaryReader(fileStream);
			
			// Each count is a 32-bit int written by Save ahead of its section.
			int unlockLevelCount=br.ReadInt32();
			
			for(int i=0;i<unlockLevelCount;i++)
			{
				
				curUnlockLevelGroup=br.ReadInt32();
				
				_unlockLevel.Add(curUnlockLevelGroup);
			}
			
			int boughtVehiclesCount=br.ReadInt32();
			
			for(int i=0;i<boughtVehiclesCount;i++)
			{
				_boughtVehicles.Add(VehicleInfo.Load(br));
			}
			
			int boughtGlovesCount = br.ReadInt32();
			
			for (int i=0;i<boughtGlovesCount;i++)
			{
				int id = br.ReadInt32();
				_boughtGloves.Add(GloveManager.instance.GetGloveInfo(id));
			}
			// The build code comes from PlayerPrefs, not from the file, so the file and the pref
			// must have been written together by Save.
			if(saveBuildCode>=3){
				int unlockSpecilMarkCount=br.ReadInt32();
				
				for(int i=0;i<unlockSpecilMarkCount;i++)
				{
					
					curUnlockSpecilMark=br.ReadInt32();
					
					_unlockSpecilMark.Add(curUnlockSpecilMark);
				}
			}else{
				// Saves with a code below 3 carry no mark section, so mark 11 is granted as the
				// starting mark.
				_unlockSpecilMark.Add(11);
			}

			
			fileStream.Close();
		}
		else
		{
			_unlockLevel.Add(1);
			
			_unlockSpecilMark.Add(11);
		}
	}
}
