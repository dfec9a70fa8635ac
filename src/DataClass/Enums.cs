// Enums of the game; each sits in the namespace its callers use.

/// <summary>
/// Object states kept as a set (RabbitObject holds them in a dictionary), not bit flags.
/// Global, so RB files and the global StringConstants/Roamer see the same enum.
/// </summary>
public enum StateFlag
{
	None = 0,
	Player,
	Dead,
	Walking,
	Rushing,
	ForceMoving,
	Roaming,
	CheckIgnore,
	Pressed,
	Hiding,
	CanNotMove,
	SightBlock,
	PassThrough,
	Exploding,
	ExplodeIgnore,
	CanExplode,
	CanRide,
	CanPush,
	CanPushBy,
	CanBurnOut,
	CanNotBurn,
	Burning,
	CanAttack,
	CanEat,
	Edible,
	CanTrace,
	Noisy,
	Tiny,
	Slow,
	Giant,
}

/// <summary>
/// Category of a map object; None (0) means unresolved.
/// </summary>
public enum RabbitObjectType
{
	None = 0,
	Tile,
	Static,
	Dynamic,
	Misc,
}

public enum MoveState
{
	Idle = 0,
	Moving,
	Stopping,
	Trapped,
	Stay,
}

public enum DirectionType
{
	None = 0,
	Forward,
	Back,
	Left,
	Right,
	Up,
	Down,
}

/// <summary>
/// Result of comparing two heights.
/// </summary>
public enum IntCompare
{
	Same = 0,
	Low,
	High,
}

public enum ComponentType
{
	Misc = 0,
	Passive,
	Active,
	Buff,
}

public enum ComponentSubType
{
	None = 0,
	IgnoreTrace,
}

/// <summary>
/// Names used as component keys (ToString), not the state of BaseComponent.
/// </summary>
public enum ComponentState
{
	None = 0,
	CanBreakBomb,
	CanBreakBox,
	CanBreakDoor,
	CanUseDoor,
	RapidOnCarrot,
	BuffClover,
	IgnoreLava,
}

/// <summary>
/// Each value is the text id the dialog balloon shows; 0 shows nothing.
/// </summary>
public enum Emotion
{
	None = 0,
	Happy = 90001,
	Exclamation = 90002,
	Question = 90003,
	Embarrass = 90004,
}

/// <summary>
/// Scene names; ToString() is the scene loaded.
/// </summary>
public enum SceneType
{
	None = 0,
	LoadingScene,
	TitleScene,
	LobbyScene,
	RabbitScene,
	GachaScene,
	CreditsScene,
	MapEditScene,
}

public enum TileState
{
	None = 0,
	White,
}

/// <summary>
/// Indexes BuildConfigData.GoogleMarketURL; Free is the first entry.
/// </summary>
public enum RuntimeAppType
{
	Free = 0,
	Paid,
}

public enum MessageType
{
	None = 0,
	ChangeLanguage,
}

/// <summary>
/// Colour table keys; grade colours sit at Grade + 1.
/// </summary>
public enum ColorKey
{
	None = 0,
	Grade0,
	Grade1,
	Grade2,
	Grade3,
	Grade4,
	Grade5,
	DarkGrey,
}

/// <summary>
/// Effect table keys; the effect rows name them.
/// </summary>
public enum EffectKey
{
	None = 0,
	Eff_BumpStar,
	Eff_Explosion,
	Eff_Smoke,
	Eff_Splash,
	Eff_Fire,
	Eff_Eat,
	Eff_Buff,
	Eff_Teleport,
}

/// <summary>
/// Kinds of event a TriggerZone can hold.
/// </summary>
public enum TriggerEvent
{
	Invalid = 0,
	MoveState,
	Talk,
	Emotion,
	Disappear,
	Rotate,
	Effect,
	ChangeSkin,
	RandomSpawn,
	ShowName,
}

namespace Common
{
	public enum CommonSceneType
	{
		LoadingScene = 0,
		TitleScene,
	}

	public enum SceneChangeType
	{
		Normal = 0,
		Addtive,
	}
}

namespace DataClass
{
	public enum CountryCode
	{
		None = 0,
		KR,
		EN,
		CN,
	}

	public enum PriceType
	{
		Gold = 0,
		Jewel,
		Cash,
	}

	/// <summary>
	/// Index into ClientConfigData.ResourcePaths.
	/// </summary>
	public enum ResourcePath
	{
		TilePath = 0,
		StaticPath,
		DynamicPath,
		MiscPath,
		EffectPath,
		ItemIconPathAssetBundle,
		ObjectIconPathAssetBundle,
		MapPreviewPath,
	}
}
