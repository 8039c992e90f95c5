/// <summary>
/// Enumerations for level type, track, scene and scene time; MAIN_LEVEL shares the value 0 with
/// Sub, and scene names are built from the SceneType and SceneTime names.
/// </summary>
public enum LevelType
{
	Sub = 0,
	LimitTime = 1,
	LimitSpeed = 2,
	TimeTrial = 3,
	Overtake = 4,
	Endless = 5,
	Gold = 6,
	ComboOvertake = 7,
	MultiPlayer = 8,
	MAIN_LEVEL = 0,
	MUILTPLAYER = 1031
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
	Dusk = 3,
	Rand = -1
}
