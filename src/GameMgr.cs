/*
 * Keeps one game-wide MonoBehaviour that other code reaches through static members. Awake stores
 * the instance and keeps it across scene loads, so every static accessor that goes through
 * Instance needs Awake to have run first. It owns the data and account managers and holds the
 * current play state in a static field. Init starts the other subsystems, and local account data
 * is saved when the object is destroyed.
 */
using UnityEngine;
using Common;
using DataClass;
using RB;

public class GameMgr : MonoBehaviour 
{
	public static GameMgr Instance = null;

	public enum GameState
	{
		None,
		Play,
		Pause,
		Clear,
	}
	/// <summary>
	/// Because the field is static it starts as None and is shared no matter which instance sets
	/// it.
	/// </summary>
	private static GameState	_gameState;

	[Header("Unity Things")]
	public Canvas Canvas;

	[SerializeField]private RewardMgr _rewardMgr;
	[SerializeField]private EffectMgr _effectMgr;

	private readonly DataMgr _dataMgr = new DataMgr();
	public static DataMgr DataMgr { get { return Instance._dataMgr; } }

	private void OnDestroy()
	{
		AccountMgr.SaveLocalAccountData();

		Mediator.Terminate();
	}

	readonly AccountMgr _accountMgr = new AccountMgr();
	public static AccountMgr AccountMgr { get { return Instance._accountMgr; } }

	public static bool IsPlay()
	{
		return _gameState == GameState.Play;
	}
	public static bool IsPaused()
	{
		return _gameState == GameState.Pause;
	}
	public static GameState GetGameState()
	{
		return _gameState;
	}
	public static void SetGameState(GameState state)
	{
		_gameState = state;
	}

	public static ClientConfigData ClientConfigData {
		// Returns the row with ID 0 of the client config table; if that row is absent, a default
		// ClientConfigData comes back.
		get { return Instance._dataMgr.ClientConfigDataMgr.GetData(0); }
	}

	public static RewardMgr RewardMgr {
		get { return Instance._rewardMgr; }
	}

	public static EffectMgr EffectMgr
	{
		get { return Instance._effectMgr; }
	}

	void Awake()
	{
		Instance = this;

		DontDestroyOnLoad(this);

		// Falls back to components on the same GameObject when the inspector fields are left
		// empty.
		if(_rewardMgr == null)
		{
			_rewardMgr = GetComponent<RewardMgr>();
		}

		if(_effectMgr == null)
		{
			_effectMgr = GetComponent<EffectMgr>();
		}
	}

	public void Init()
	{
		OptionMgr.IsShowToaster = true;
		OptionMgr.Init();

		Persistent.AdsMgr.SetMediatorConfig();
		AccountMgr.Init();
        RewardMgr.Init();

		Everyplay.Initialize();

		Persistent.PaymentMgr.RequestStockList();
	}

	// 테스트용. PlayerPrefs 삭제
	public void DeletePlayerPrefs()
	{
		PlayerPrefsMgr.DeleteAll<AccountMgr.AccountPrefsType>();
		PlayerPrefsMgr.DeleteAll<AdsMgr.AdvertisePrefsType>();
		PlayerPrefsMgr.DeleteAll<OptionMgr.OptionType>();
		PlayerPrefsMgr.DeleteAll<DataLinkCodeDetailPopup.DataLinkCodePrefsType>();

		Persistent.Instance.ApplicationQuit();
	}


	private void Update()
	{
		RBUtil.GlobalKeyInput();
	}
}
