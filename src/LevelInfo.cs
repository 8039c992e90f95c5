public enum LevelType
{
	Sub = 0,
	LimitTime = 1,
	LimitSpeed = 2,
	TimeTrial = 3,
	Overtake = 4,
	Endless = 5,
	Gold = 6,
	ComboOvertake = 7
}

public enum TrackType
{
	Single = 0,
	Two = 1,
	Rand = -1
}

public enum SceneType
{
	Mountain = 0,
	Grass = 1,
	Town = 3,
	Rand = 4
}

public enum SceneTime
{
	Sunset = 0,
	Noon = 1,
	Night = 2,
	Rand = -1
}

public class LevelInfo
{
	public int id;
	public string name;
	public string bg;
	public int group;
	public int distance;
	public TrackType trackType;
	public SceneType sceneType;
	public SceneTime sceneTime;
	public LevelType levelType;
	public int passTime;
	public int passSpeed;
	public bool special;
	public int unlocked;
	public int param1;
	public int param2;
	public int param3;
	public int param4;
	public int param5;
	public bool locked = true;
	public bool isLock{ get; set; }
	public string description;
	public int prize;
	public string img;
	public bool isBoss;
	public string sceneName {
		get {
			if (PlayerData.instance.onLuckyTask) {
				return string.Format ("Level{0}Day", 7);
			}
			string sceneTypeStr = sceneType.ToString ();
			string sceneTimeStr = sceneTime.ToString ();
			if (sceneType == SceneType.Rand) {
				sceneTypeStr = SceneType.Mountain.ToString ();
			}
			if (sceneTime >= SceneTime.Rand) {
				sceneTimeStr = SceneTime.Noon.ToString ();
			}
			return string.Format ("Level{0}", sceneTypeStr + sceneTimeStr);
		}
	}
}
public class SpecialLevelModelInfo
{
	public int mark;
	public int prefabLevel;
	public string hardType;
	public string levelType;
	public SceneType mapType;
}
