/*
 * Global singleton that survives scene loads and gives static access to the managers, common data
 * tables, server policy and language country code, all reached through Instance. Awake sets
 * Instance; Start runs Init, which sets up serializers, crypt, data tables, resolution, UI and
 * managers in that order, then moves to the title scene. The InitAppConfig, GetServerPolicy and
 * CheckAppVersion coroutines fetch the app version and server policy, then show a popup when the
 * release version cannot be read or differs from the client. The quit paths save player prefs
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using DataClass;
using Common;

public class Persistent : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; every static accessor below dereferences it, so using them before Awake throws
    /// NullReferenceException.
    /// </summary>
    public static Persistent Instance = null;

    [Header("Debug Option")] public bool UseRawData = false;
    public Common.SimpleFileLogger FileLogger;

    public RuntimePlatform RuntimePlatform;
    public RuntimeAppType RuntimeAppType;

    [Header("Resolution")] public Canvas PersistentCanvas = null;
    public Canvas SceneUICanvas = null;
    public ResolutionMgr.BorderBoxContainer BorderBoxObjects;

    [Header("Global Game UI")] public Toaster Toaster = null;
    public GeneralPopup GeneralPopup = null;

    [Header("Managers"), SerializeField] 
    private Manager _manager;

    #region DataTable

    public static ServerPolicy ServerPolicy => Instance._serverPolicy;
    public static DataTableMgr<TextData, string> CommonTextDataMgr => Instance._commonTextDataMgr;
    public static DataTableMgr<SoundData, string> CommonSoundDataMgr => Instance._commonSoundDataMgr;
    /// <summary>
    /// Both config tables are read only through row 0.
    /// </summary>
    public static CommonConfigData CommonConfigData => Instance._commonConfigDataMgr.GetData(0);
    public static BuildConfigData BuildConfigData => Instance._buildConfigDataMgr.GetData(0);

    /// <summary>
    /// Ordinal comparers make text and sound keys case-sensitive and culture-independent.
    /// </summary>
    private readonly DataTableMgr<TextData, string> _commonTextDataMgr = new DataTableMgr<TextData, string>(StringComparer.Ordinal);
    private readonly DataTableMgr<SoundData, string> _commonSoundDataMgr = new DataTableMgr<SoundData, string>(StringComparer.Ordinal);
    private readonly DataTableMgr<CommonConfigData> _commonConfigDataMgr = new DataTableMgr<CommonConfigData>();
    private readonly DataTableMgr<BuildConfigData> _buildConfigDataMgr = new DataTableMgr<BuildConfigData>();
    
    #endregion
    
    private ServerPolicy _serverPolicy = new ServerPolicy();
    private DataClass.CountryCode _countryCode;

    #region Managers

    public static AppVersionMgr AppVersionMgr => Instance._manager.AppVersionMgr;
    public static SceneMgr SceneMgr => Instance._manager.SceneMgr;
    public static ConnectionMgr ConnectionMgr => Instance._manager.ConnectionMgr;
    public static NetworkMgr NetworkMgr => Instance._manager.NetworkMgr;
    public static MailMgr MailMgr => Instance._manager.MailMgr;
    public static SoundMgr SoundMgr => Instance._manager.SoundMgr;
    public static AssetBundleMgr AssetBundleMgr => Instance._manager.AssetBundleMgr;
    public static GamePlatformMgr GamePlatformMgr => Instance._manager.GamePlatformMgr;
    public static AchievementMgr AchievementMgr => Instance._manager.GamePlatformMgr.AchievementMgr;
    public static AnalyticsMgr AnalyticsMgr => Instance._manager.AnalyticsMgr;
    public static DebugMgr DebugMgr => Instance._manager.DebugMgr;
    public static AdsMgr AdsMgr => Instance._manager.AdsMgr;
    public static LoadingMgr LoadingMgr => Instance._manager.LoadingMgr;
    public static PaymentMgr PaymentMgr => Instance._manager.PaymentMgr;
    public static ShareMgr ShareMgr => Instance._manager.ShareMgr;

    #endregion Managers

    public static CountryCode CountryCode
    {
        get
        {
            // Resolved lazily while the field is None; the setter writes only the field, not the
            // stored preference.
            if (Instance._countryCode == CountryCode.None)
            {
                var prefCode = PlayerPrefsMgr.GetString(OptionMgr.OptionType.Language.ToString(), "None");
                if (prefCode == "None")
                {
                    // With no saved language, Korean maps to KR, English to EN and any Chinese
                    // variant to CN; other languages use the configured default country code,
                    // parsed by name.
                    switch (Application.systemLanguage)
                    {
                        case SystemLanguage.Korean:
                            Instance._countryCode = CountryCode.KR;
                            break;

                        case SystemLanguage.English:
                            Instance._countryCode = CountryCode.EN;
                            break;
                        
                        case SystemLanguage.ChineseSimplified:
                        case SystemLanguage.ChineseTraditional:
                        case SystemLanguage.Chinese:
                            Instance._countryCode = CountryCode.CN;
                            break;

                        default:
                            Instance._countryCode = (CountryCode)Enum.Parse(typeof(CountryCode), CommonConfigData.DefaultCountryCode.ToString());
                            break;
                    }
                }
                else
                {
                    // A saved preference is parsed as a CountryCode name.
                    Instance._countryCode = (CountryCode) Enum.Parse(typeof(CountryCode), prefCode);
                }
            }
            return Instance._countryCode;
        }
        set { Instance._countryCode = value; }
    }

    public void ApplicationQuit()
    {
        PlayerPrefsMgr.Save();
        Application.Quit();
    }

    public void DelayedApplicationQuit(float delaySecond = 0f)
    {
        PlayerPrefsMgr.Save();
        // Prefs are saved immediately; only the quit waits delaySecond.
        StartCoroutine(CoroutineMgr.While(delaySecond, null, Application.Quit));
    }

    void Awake()
    {
        Instance = this;
        // Keeps this object, and the SceneMgr coroutines started on it, alive across Single scene
        // loads.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        Init();
        // Passes loading = true, so the title scene is reached through the loading scene.
        SceneMgr.MoveScene(CommonSceneType.TitleScene.ToString(), SceneChangeType.Normal, true);
    }

    void Init()
    {
        RuntimePlatform = Application.platform;
        RuntimeAppType = RuntimeAppType.Free;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DebugMgr.DebugRoot.SetActive(false);
        DebugMgr.InfoTextRoot.SetActive(false);
        
        // Forced to false here, overriding the inspector value, before InitCrypt and the table
        // loading read it.
        UseRawData = false;
        
        Common.ClassSerializer.Init();
        Common.ClassFactory.Init();
        InitCrypt();
        // Tables load before InitResolution, which reads the resolution from config row 0.
        LoadPersistentDataTable();
        InitResolution();
        InitUI();

        _manager.Init();
    }

    void InitCrypt()
    {
        CryptMgr.UseRawData = UseRawData;

        CryptHelper.Init();
    }
    void InitResolution()
    {
        Application.targetFrameRate = PlayerPrefsMgr.GetInt("/fps", 60);

        var commonConfigData = _commonConfigDataMgr.GetData(0);
        // Resolution holds the width at index 0 and the height at index 1.
        float width = commonConfigData.Resolution[0];
        float height = commonConfigData.Resolution[1];
        ResolutionMgr.Init(width, height);
        InitPersistentCanvasPosition();
    }

    void InitPersistentCanvasPosition()
    {
        // Places the canvas at (0, 0, 100).
        PersistentCanvas.transform.position = new Vector3(0, 0, 1) * 100;
    }
    
    void InitUI()
    {
        Toaster.gameObject.SetActive(true);
        GeneralPopup.gameObject.SetActive(true);
    }

    void LoadPersistentDataTable()
    {
        _buildConfigDataMgr.LoadDataTable("BuildConfigDataTable", UseRawData);
        _commonConfigDataMgr.LoadDataTable("CommonConfigDataTable", UseRawData);
        _commonTextDataMgr.LoadDataTable("CommonTextDataTable", UseRawData);
        _commonSoundDataMgr.LoadDataTable("CommonSoundDataTable", UseRawData);
    }

    void OnApplicationQuit()
    {
        _manager.Terminate();
    }

    public void PrevScene()
    {
        SceneMgr.CurrentScene.PrevScene();
    }

    public IEnumerator InitAppConfig()
    {
        LoadingMgr.SetSpinnerText(TextLoader.GetText("UI_Initializing"));
        // The version is set first because GetServerPolicy sends AppVersion in its request.
        yield return AppVersionMgr.SetCurrentVersion();
        
        yield return GetServerPolicy();
    }

    private IEnumerator GetServerPolicy()
    {
        LoadingMgr.SetSpinnerText(TextLoader.GetText("UI_GetServerPolicy"));

        var success = false;
        
        ServerPolicyRequest request = new ServerPolicyRequest()
        {
            Version = AppVersionMgr.AppVersion
        };

        // On failure _serverPolicy keeps its previous value (blank at first), so CheckAppVersion times out.
        yield return ConnectionMgr.Request<ServerPolicyRequest, ServerPolicyResponse>(request,
        response =>
        {
            _serverPolicy = response.ServerPolicy;
            // Later requests use the web host from the received policy.
            ConnectionMgr.WebHost = _serverPolicy.WebHost;
            success = true;
        },
        response =>
        {
            success = false;
        });

        if (success)
        {
            // Crash reporting runs only after a successful policy fetch.
            SendCrashReport();
        }
    }
    public IEnumerator CheckAppVersion()
    {
        LoadingMgr.SetSpinnerText(TextLoader.GetText("UI_VerifyVersion"));

        bool isLoaded = false;
        
        // Polls for up to 10 seconds until the policy has a release version.
        yield return StartCoroutine(CoroutineMgr.While(10.0f, null,
        () =>
        {
            if (!string.IsNullOrEmpty(_serverPolicy.ReleaseVersion))
            {
                isLoaded = true;
            }
        }, () => !string.IsNullOrEmpty(_serverPolicy.ReleaseVersion)));

        if (!isLoaded)
        {
            // A popup that cannot be cancelled, whose OK quits the app.
            yield return GeneralPopup.Popup(new GeneralPopupConstructor
            {
                Type = GeneralPopup.GeneralPopupType.Info,
                Property = BasePopup.PopupProperty.CanNotCancel,

                Title = TextLoader.GetText("UI_Information"),
                Content = TextLoader.GetText("UI_UnknownError"),

                OnOk = ApplicationQuit
            });
        }

        #region Update
        // Any mismatch, older or newer, asks for an update.
        if (IsUpdateAppVersion(_serverPolicy.ReleaseVersion, AppVersionMgr.AppVersion))
        {
            LoadingMgr.SpinnerRoot.SetActive(false);

            yield return GeneralPopup.Popup(new GeneralPopupConstructor
            {
                Type = GeneralPopup.GeneralPopupType.Select,
                Property = BasePopup.PopupProperty.CanNotCancel,

                Title = TextLoader.GetText("UI_Information"),
                Content = TextLoader.GetText("UI_NeedUpdate"),

                OnOk = () =>
                {
                    // The market URL is chosen with RuntimeAppType as an index, which Init sets to
                    // Free; the app quits 3 seconds after opening it.
                    Application.OpenURL(BuildConfigData.GoogleMarketURL[(int)RuntimeAppType]);
                    DelayedApplicationQuit(3.0f);
                },
                OnCancel = ApplicationQuit
            });
        }
        #endregion Update
    }

    private bool IsUpdateAppVersion(string releaseVersion, string clientVersion)
    {
        if (string.IsNullOrEmpty(releaseVersion) || string.IsNullOrEmpty(clientVersion))
        {
            // A missing version on either side counts as needing an update.
            return true;   
        }

        var releaseVersions = releaseVersion.Split('.');
        var clientVersions = clientVersion.Split('.');

        var isUpdateAppVersion = false;

        try
        {
            for (int i = 0; i < releaseVersions.Length; i++)
            {
                // Parts compare numerically, so 1.2.03 equals 1.2.3, while 1.3.0 against 1.2.9
                // differs at the second part and returns true.
                if (Convert.ToInt32(releaseVersions[i]) != Convert.ToInt32(clientVersions[i]))
                {
                    isUpdateAppVersion = true;
                    break;
                }
            }
        }
        catch
        {
            // A non-numeric part, or a client version with fewer parts than the release, throws
            // and counts as needing an update; extra client parts are never checked, so 1.2
            // against 1.2.5 returns false.
            isUpdateAppVersion = true;
        }

        return isUpdateAppVersion;
    }

    private void SendCrashReport()
    {
    }
    
    private IEnumerator AsyncSendCrashReport(string report)
    {
        // Nothing is sent for an empty report.
        if (string.IsNullOrEmpty(report))
        {
            yield break;
        }

        var uuid = PlayerPrefsMgr.GetString("Uuid", "00000000-0000-0000-0000-000000000000");
        var platform = BRIVETIXUtil.GetPlatformName();
        // Device information is put under a header before the report text.
        var fullReport = string.Format("[Device Information]\n{0}\n{1}", DebugMgr.GetDeviceInfo(), report);

        var request = new CrashReportRequest
        {
            Uuid = uuid,
            Platform = platform,
            ClientVersion = AppVersionMgr.GetClientVersion(),
            AssetVersion = AppVersionMgr.AssetVersion,
            Report = fullReport
        };

        // Both callbacks are empty, so the outcome of the request does not affect the caller.
        yield return ConnectionMgr.Request<CrashReportRequest, CrashReportResponse>(request,
        response =>
        {
            
        },
        response =>
        {
            
        });
    }
}
