/*
 * The game's own enums. Values that are stored, cast or compared as numbers are fixed:
 * GameMode values equal PlayerData.lastLevelType, which holds 0 for the career or the group of the
 * special level last entered (Cfg/SpecailLevel groups 1011 time trial, 1021 challenge, 1031
 * multiplayer); ControllerType, GaragePanelType and VehicleAttr index arrays; the first value of
 * UIControlState, InputType and MenuItemMoveState is each one's starting state.
 */

public enum GameState
{
    Finished,
    Running,
    NewBie
}

public enum GameMode
{
    Career = 0,
    TimeTrial = 1011,
    Challenge = 1021,
    Multiplayer = 1031
}

public enum ControllerType
{
    Touch = 0,
    GSensor = 1,
    TouchRound = 2,
    TouchButton = 3
}

public enum GaragePanelType
{
    Attribute = 0,
    Bike = 1,
    Glove = 2
}

public enum UIControlState
{
    Entry = 0,
    Main,
    GameMode,
    Garage,
    Level,
    SpecailLevel,
    MuiltPlayer,
    Ingamemiss
}

/// <summary>
/// Show is the first offer of a free try, which is the Video state.
/// </summary>
public enum TryFreeBkeState
{
    Video,
    Try,
    Buy,
    Show = Video
}

/// <summary>
/// Index into the attribute arrays of VehicleCfgInfo and VehicleInfo; index 2 has no name in the
/// game.
/// </summary>
public enum VehicleAttr
{
    Speed = 0,
    Security = 1
}

public enum InputType
{
    None = 0,
    Touch,
    Mouse1,
    Mouse2
}

public enum InputState
{
    Down,
    On,
    Up
}

public enum HitLocation
{
    Back,
    Right,
    Left
}

public enum TrafficState
{
    GoingForward,
    ChangingLane
}

public enum HolidayType
{
    Christmas
}

/// <summary>
/// A negative value stops the music.
/// </summary>
public enum GlobalMusicName
{
    None = -1
}

public enum MenuItemMoveState
{
    Inside = 0,
    Outside,
    Moving
}

/// <summary>
/// The side of the screen a UI piece moves in from; hides UnityEngine.ScreenOrientation.
/// </summary>
public enum ScreenOrientation
{
    Left,
    Right,
    Top,
    Bottom
}
