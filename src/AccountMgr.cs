/*
 * Holds the player's account in memory and keeps it in two places: a JSON copy in PlayerPrefs
 * under a LocalData key per uuid, and a "uuid|json" record in the platform's cloud save slot.
 * Login chooses one of three paths: restore the cloud record, create a local account from a
 * nickname, or reload the stored local copy. Each path that succeeds ends in LoadAccountData
 * filling a fresh AccountData. SaveLocalAccountData turns the in-memory dictionaries back into a
 * LoginResponse, and SaveData uploads that same object. The current skin and map ids live in their
 * own PlayerPrefs keys, which are written only after Init has been called.
 */
using Common;
using DataClass;
using RB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class AccountMgr : IAccountMgr
{
    /// <summary>
    /// Member names become PlayerPrefs keys through ToString. LocalData is used instead as a prefix
    /// joined with a uuid, as in "LocalData_ab".
    /// </summary>
    public enum AccountPrefsType
    {
        Agreement,
        Uuid,
        CurrentSkinId,
        CurrentMapId,
        AdvetiseToken,
        DataLinked,
        Noticed,
        LocalData,
    }

    /// <summary>
    /// The member name, through ToString, is the slot name passed to the platform's save-data
    /// manager for upload, download and existence checks.
    /// </summary>
    public enum AccountSaveType
    {
        BraveRabbitLinkData,
    }

    /// <summary>
    /// Set only by Init. Until then both SavePlayerPrefs overloads write nothing, so skin and map
    /// selections made earlier stay in memory only.
    /// </summary>
    private bool _isInitialized = false;
    /// <summary>
    /// Replaced with a new instance before each load, so the collections LoadAccountData adds to
    /// start out empty.
    /// </summary>
    private AccountData _accountData = new AccountData();

    public AccountMgr()
    { 
    }

    public void Init()
    { 
        _isInitialized = true;
    }

    /// <summary>
    /// Coroutine that chooses how to sign in. With no stored uuid and a cloud record, the player is
    /// offered that record. With no record, or on refusal or a failed restore, a local account is
    /// made from a nickname. With a stored uuid, the local copy is loaded. onLogin runs only after
    /// a local copy loads, and TryDataLink runs at the end whenever a cloud record exists.
    /// </summary>
    public IEnumerator Login(Action onLogin)
    { 
        // The error code's name doubles as the default for the uuid lookup, so uuid equals
        // errorCode exactly when no uuid has been stored.
        string errorCode = Common.BasePacket.ErrorCode.IsInvalid.ToString();
        string uuid = PlayerPrefsMgr.GetString(AccountPrefsType.Uuid.ToString(), errorCode);

        bool isFinished = false;
        bool isNew = false;
        bool isExist = false;

        // A missing cloud record also clears DataLinked, so IsDataSaved reports false for this
        // device.
        yield return IsExistData(
            (exist) =>
            {
                isExist = exist;
                if (!isExist)
                {
                    PlayerPrefsMgr.SetBool(AccountPrefsType.DataLinked.ToString(), false);
                }
            }
        );

        // A first-time device with no record found gets one more check after a CoroutineMgr.While
        // call with a five-second limit.
        if (!isExist && uuid == errorCode)
        { 
            yield return CoroutineMgr.While(5.0f, null, null, null, false);
            yield return IsExistData(
                (exist) =>
                {
                    isExist = exist;
                    if (!isExist)
                    {
                        PlayerPrefsMgr.SetBool(AccountPrefsType.DataLinked.ToString(), false);
                    }
                }
            );
        }

        if (uuid == errorCode)
        {
            if (isExist)
            {
                // The select popup cannot be dismissed without a choice. OK downloads the record
                // through LoadData, which on success has already loaded the account and returns
                // the record's uuid. Cancel, or a failed download, falls through to creating a new
                // local account.
                yield return GeneralPopup.Popup(
                    new GeneralPopupConstructor()
                    {
                        Type = GeneralPopup.GeneralPopupType.Select,
                        Property = BasePopup.PopupProperty.CanNotCancel,
                        Title = TextLoader.GetText("UI_Information"),
                        Content = TextLoader.GetText("UI_LoadDataConfirm"),
                        OnOk = () => 
                        {
                            LoadData(
                                (resultUuid) =>
                                {
                                    uuid = resultUuid;
                                    isFinished = true;
                                    Toaster.Toast("UI_LoadDataComplete", 1.5f);
                                },
                                () => 
                                {
                                    isFinished = true;
                                    isNew = true;
                                    Toaster.Toast("UI_DataLinkFailed", 1.5f);
                                }    
                            );
                        },
                        OnCancel = () =>
                        {
                            isFinished = true;
                            isNew = true;
                        }
                    }
                );
                // Waits up to thirty seconds for one of the popup callbacks to set isFinished.
                yield return CoroutineMgr.While(30.0f, null, null, () => isFinished, true);
            }
            else
            {
                isNew = true;
            }
        }

        if (isNew)
        {
            //없으면 새로 만든다
            AnalyticsMgr.LogScreen("New Local User");
            // The trailing 1 marks a new local user in this event; the returning-user event below
            // passes 0.
            AnalyticsMgr.LogEvent("User", "Local Login", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 1);

            // isFinished is reused as the loop flag and may already be true from the popup branch,
            // so it is reset here.
            isFinished = false;
            while (!isFinished)
            {
                // Prepares the popup's input field with the placeholder text before each prompt.
                Persistent.Instance.GeneralPopup.SetInputField(TextLoader.GetText("UI_NicknamePlaceHolder"));

                string nickName = string.Empty;
                bool isValidNickname = false;
                yield return GeneralPopup.Popup(
                    new GeneralPopupConstructor()
                    {
                        Type = GeneralPopup.GeneralPopupType.Info | GeneralPopup.GeneralPopupType.InputField,
                        Property = BasePopup.PopupProperty.CanNotCancel,
                        Title = TextLoader.GetText("UI_Nickname"),
                        Content = TextLoader.GetText("UI_LocalNicknameDesc"),
                        OnOk = () =>
                        {
                            nickName = Persistent.Instance.GeneralPopup.InputField.text;
                            // An invalid name is cleared and toasted, isValidNickname stays false,
                            // and the loop prompts again.
                            isValidNickname = IsValidNickname(nickName);
                            if (!isValidNickname)
                            {
                                nickName = string.Empty;
                                Toaster.Toast("UI_NicknameLimit", 1.5f);
                            }
                        }
                    }
                );

                if (isValidNickname)
                {
                    // The nickname itself becomes the uuid, so the local copy is written and read
                    // under "LocalData_" plus the name.
                    uuid = CreateLocalAccount(nickName);
                    //저장한걸 바로 로드한다
                    if (LoadLocalAccountData(uuid))
                    {
                        isFinished = true;
                        onLogin?.Invoke();
                    }
                    else
                    {
                        //새로 만든거 로드에 실패했으므로 데이터가 없다
                        Persistent.Instance.StartCoroutine(
                            GeneralPopup.Popup(
                                new GeneralPopupConstructor()
                                {
                                    Type = GeneralPopup.GeneralPopupType.Info,
                                    Property = BasePopup.PopupProperty.CanNotCancel,
                                    Title = TextLoader.GetText("UI_Information"),
                                    Content = TextLoader.GetText("UI_UnknownLoginDesc"),
                                    OnOk = GameMgr.Instance.DeletePlayerPrefs,
                                    Align = TextAnchor.MiddleCenter
                                }
                            )
                        );
                        //새걸로 여러번 만드는것을 막기위해 while문 종료하지 않는다
                    }
                }
            }
        }
        //있으면 바로 로드한다
        else
        {
            AnalyticsMgr.LogScreen("Login User");
            AnalyticsMgr.LogEvent("User", "Login", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0);

            // Reads the local copy stored under this uuid. After a cloud restore this is the copy
            // LoadDataInternal just wrote, so the account is rebuilt once more from the same JSON.
            if (LoadLocalAccountData(uuid))
            {
                onLogin?.Invoke();
            }
            else
            {
                // Started separately rather than yielded, so Login finishes without calling
                // onLogin while the popup is shown.
                Persistent.Instance.StartCoroutine(
                    GeneralPopup.Popup(
                        new GeneralPopupConstructor()
                        {
                            Type = GeneralPopup.GeneralPopupType.Info,
                            Property = BasePopup.PopupProperty.CanNotCancel,
                            Title = TextLoader.GetText("UI_Information"),
                            Content = TextLoader.GetText("UI_UnknownLoginDesc"),
                            OnOk = GameMgr.Instance.DeletePlayerPrefs,
                            Align = TextAnchor.MiddleCenter
                        }
                    )
                );
            }
        }

        //연동 데이터가 있으면 연동 되어있는지 판단하고 시도한다
        if (isExist)
        {
            // Runs even when the player declined the record, because it only marks the device
            // linked when the record's uuid matches the one now in use.
            TryDataLink(uuid);
        }
    }

    /// <summary>
    /// Marks the device as linked only when the cloud record's uuid part equals this uuid;
    /// nothing is loaded from the file.
    /// </summary>
    private void TryDataLink(string uuid)
    {
        // Nothing happens when the device is already linked or the platform is not signed in.
        bool isLinked = PlayerPrefsMgr.GetBool(AccountPrefsType.DataLinked.ToString());
        if (!isLinked && Persistent.GamePlatformMgr.IsLogin())
        { 
			Persistent.Instance.StartCoroutine(
                Persistent.GamePlatformMgr.GameSaveDataMgr.LoadData(
                    AccountSaveType.BraveRabbitLinkData.ToString(),
                    (data) =>
                    {
                        // Data written by SaveData is "uuid|json".
                        var fileUuid = Encoding.UTF8.GetString(data).Split('|')[0];
                        // Split always yields at least one element, so fileUuid exists even when
                        // the data holds no '|'. The comparison is exact and case-sensitive.
                        if (string.Equals(uuid, fileUuid))
                        { 
                            //연동 정보만 비교하고 로드하지는 않는다
                            PlayerPrefsMgr.SetString(AccountPrefsType.Uuid.ToString(), uuid);
                            PlayerPrefsMgr.SetBool(AccountPrefsType.DataLinked.ToString(), true);
                        }
                    },
                    null
                )
            );
        }
    }

    private bool IsValidNickname(string nick)
    {
        // Two to sixteen characters of any kind except line breaks and '|', the separator of the
        // cloud record; "ab" passes, "a", "a|b" and a 17-character name fail.
        if (Regex.IsMatch(nick, @"^[^|\n]{2,16}$"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the stored Oid, which is -1 for an account created locally from a nickname.
    /// </summary>
    public int GetOid()
    {
        return _accountData.Oid;
    }

    public string GetUuid()
    {
        return _accountData.Uuid;
    }

    public string GetNickname()
    {
        return _accountData.Nickname;
    }

    /// <summary>
    /// True after a successful cloud save, cloud restore or matching link. It is cleared when no
    /// record is found during login.
    /// </summary>
    public bool IsDataSaved()
    {
        return PlayerPrefsMgr.GetBool(AccountPrefsType.DataLinked.ToString(), false);
    }

    /// <summary>
    /// Signs in to the platform first, then writes the local copy and uploads it. DataLinked is set
    /// only after the upload reports success; otherwise onFailed runs.
    /// </summary>
    public void SaveData(Action onSuccess, Action onFailed)
    {
        Persistent.GamePlatformMgr.Login(
            () =>
            {
                Persistent.GamePlatformMgr.GameSaveDataMgr.Init();
            },
            // A failed sign-in reaches onFailed once, through the IsLogin check below.
            null,
            () =>
            {
                if (Persistent.GamePlatformMgr.IsLogin())
                {
                    var uuid = GetUuid();
                    // Writes the PlayerPrefs copy and returns the same LoginResponse, so the local
                    // and uploaded data match.
                    var data = SaveLocalAccountData();
                    // The record is "uuid|json"; LoadDataInternal rejects anything that does not
                    // split into exactly two parts, which is why nicknames hold no '|'.
                    var bufferData = $"{uuid}|{ClassSerializer.ToJson(data)}";
                    byte[] saveData = Encoding.UTF8.GetBytes(bufferData);

                    Persistent.Instance.StartCoroutine(
                        Persistent.GamePlatformMgr.GameSaveDataMgr.SaveData(
                            AccountSaveType.BraveRabbitLinkData.ToString(),
                            saveData,
                            () =>
                            {
                                PlayerPrefsMgr.SetBool(AccountPrefsType.DataLinked.ToString(), true);
                                onSuccess();
                            },
                            onFailed
                        )
                    );
                }
                else
                { 
                    onFailed();
                }
            }
        );
    }

    /// <summary>
    /// Signs in, downloads the record and hands it to LoadDataInternal. onSuccess receives the uuid
    /// taken from the record, not the one stored before.
    /// </summary>
    public void LoadData(Action<string> onSuccess, Action onFailed)
    {
        Persistent.GamePlatformMgr.Login(
            () =>
            {
                Persistent.GamePlatformMgr.GameSaveDataMgr.Init();
            },
            // A failed sign-in reaches onFailed once, through the IsLogin check below.
            null,
            () =>
            { 
                if (Persistent.GamePlatformMgr.IsLogin())
                {
                    Persistent.Instance.StartCoroutine(
                        Persistent.GamePlatformMgr.GameSaveDataMgr.LoadData(
                            AccountSaveType.BraveRabbitLinkData.ToString(),
                            (data) =>
                            {
                                LoadDataInternal(data, onSuccess, onFailed);
                            },
                            onFailed
                        )
                    );
                }
                else
                { 
                    onFailed?.Invoke();
                }
            }
        );
    }

    /// <summary>
    /// Replaces the in-memory account and the local PlayerPrefs copy with the cloud data, then
    /// hands the restored uuid to onSuccess; malformed data is not loaded and reaches onFailed.
    /// </summary>
    private void LoadDataInternal(byte[] data, Action<string> onSuccess, Action onFailed)
    {
        var bufferData = Encoding.UTF8.GetString(data);
        var strDataArray = bufferData.Split('|');
        if (strDataArray.Length != 2)
        { 
            //일단 문제 있는건 로드하지 않는다
            onFailed?.Invoke();
            return;
        }

        var uuid = strDataArray[0];
        // The JSON half has the same shape as the local copy, so it can be stored under the
        // LocalData key unchanged.
        var accountData = ClassSerializer.JsonTo<LoginResponse>(strDataArray[1]);

        // A fresh AccountData keeps entries from the previous account out of the dictionaries, and
        // keeps AddItemData's Dictionary.Add from meeting old keys.
        _accountData = new AccountData();
        LoadAccountData(accountData);

        // Set after LoadAccountData, which had written the JSON's own Uuid. The record's first
        // half therefore wins in memory and in PlayerPrefs; for example, "ab|{...}" ends up under
        // the key "LocalData_ab".
        _accountData.Uuid = uuid;
        PlayerPrefsMgr.SetString(AccountPrefsType.Uuid.ToString(), uuid);
        PlayerPrefsMgr.SetBool(AccountPrefsType.DataLinked.ToString(), true);
        var key = $"{AccountPrefsType.LocalData}_{uuid}";
        PlayerPrefsMgr.SetString(key, strDataArray[1]);
        //로드했으니 이전 데이터가 있어도 되돌리고 로컬 데이터 덮어 쓰기

        PlayerPrefsMgr.Save();

        onSuccess(uuid);
    }

    /// <summary>
    /// Coroutine that signs in, waits for the sign-in callback with a ten-second limit, then asks
    /// the save-data manager whether the slot exists. When sign-in did not succeed, isExist stays
    /// false.
    /// </summary>
    public IEnumerator IsExistData(Action<bool> onFinished)
    {
        var isFinished = false;
        var isExist = false;
        Persistent.GamePlatformMgr.Login(
            Persistent.GamePlatformMgr.GameSaveDataMgr.Init,
            null,
            () =>
            {
                isFinished = true;
            }
        );

        // Continues once isFinished is true or the ten-second limit ends the wait.
        yield return CoroutineMgr.While(10.0f, null, null, () => isFinished, true);

        if (Persistent.GamePlatformMgr.IsLogin())
        {
            // Yielding the started coroutine makes this method wait until the existence check has
            // reported.
            yield return Persistent.Instance.StartCoroutine(
                Persistent.GamePlatformMgr.GameSaveDataMgr.IsExistData(
                    AccountSaveType.BraveRabbitLinkData.ToString(),
                    (exist) =>
                    {
                        isExist = exist;
                    }
                )
            );
        }

        // onFinished is invoked once, after both waits, with false unless the slot was found.
        onFinished(isExist);
    }

    /// <summary>
    /// This and the next popup methods forward to the platform's save-data manager without adding
    /// behaviour.
    /// </summary>
    public void SaveDataSuccessPopup()
    {
        Persistent.GamePlatformMgr.GameSaveDataMgr.SaveDataSuccessPopup();
    }

    public void LoadDataSuccessPopup()
    {
        Persistent.GamePlatformMgr.GameSaveDataMgr.LoadDataSuccessPopup();
    }

    public void LoadDataSuccessAndQuitPopup()
    {
        Persistent.GamePlatformMgr.GameSaveDataMgr.LoadDataSuccessAndQuitPopup();
    }

    public void SaveDataFailedPopup()
    {
        Persistent.GamePlatformMgr.GameSaveDataMgr.SaveDataFailedPopup();
    }

    public void LoadDataFailedPopup()
    {
        Persistent.GamePlatformMgr.GameSaveDataMgr.LoadDataFailedPopup();
    }

    /// <summary>
    /// 이 메서드가 끝나면 PlayerPrefs에 로드된 걸로 세이브된다
    /// </summary>
    /// <param name="response"></param>
    private void LoadAccountData(LoginResponse response)
    {
        _accountData.Oid = response.Oid;
        _accountData.Uuid = response.Uuid;
        _accountData.Nickname = response.Nickname;
        _accountData.Gold = response.Gold;
        _accountData.Jewel = response.Jewel;
        // Each collection may be null, as in a newly created local account, and null ones are
        // skipped.
        if (response.UserSkinDatas != null)
        {
            for (int i = 0; i < response.UserSkinDatas.Length; i++)
            {
                var skinId = response.UserSkinDatas[i];
                // Passing true suppresses the per-skin achievement report, because restored skins
                // are counted by UpdateAchievementData instead.
                AddSkinData(skinId, true);
            }
        }

        if (response.UserMapDatas != null)
        {
            for (int i = 0; i < response.UserMapDatas.Length; i++)
            {
                var userMapData = response.UserMapDatas[i];
                // UpdateMapData overwrites any entry with the same MapId, so for duplicates in the
                // response the last one is kept.
                UpdateMapData(userMapData);
            }
        }

        if (response.UserMapUnlockDatas != null)
        {
            for (int i = 0; i < response.UserMapUnlockDatas.Length; i++)
            {
                UpdateMapUnlockData(response.UserMapUnlockDatas[i]);
            }
        }
        
        if (response.UserGachaBoxDatas != null)
        {
            for (int i = 0; i < response.UserGachaBoxDatas.Length; i++)
            {
                var userGachaData = response.UserGachaBoxDatas[i];
                // Amounts for the same box are summed by AddGachaData.
                AddGachaData(userGachaData.GachaBoxId, userGachaData.Amount);
            }
        }

        if (response.UserItemDatas != null)
        {
            for (int i = 0; i < response.UserItemDatas.Length; i++)
            {
                var userItemData = response.UserItemDatas[i];
                AddItemData(userItemData);
            }
        }

        // Runs after maps and skins are in place, because it reads their counts.
        UpdateAchievementData();

        PlayerPrefsMgr.SetString(AccountPrefsType.Uuid.ToString(), response.Uuid);
        // A saved CurrentSkinId brings back both the skin and map selections from PlayerPrefs.
        // Without one, the first skin in the dictionary becomes current and is saved.
        if (!LoadCurrentSkinId())
        {
            // First() throws on an empty skin dictionary. For a new local account it yields skin
            // 40001, its only skin.
            SetCurrentSkinId(CryptMgr.Decode(_accountData.UserSkinDatas.First().Value));
        }
    }

    /// <summary>
    /// Stores the nickname as the uuid in PlayerPrefs and writes a starting JSON under "LocalData_"
    /// plus the nickname. Nothing is loaded into memory here; the caller loads it next.
    /// </summary>
    private string CreateLocalAccount(string nickName)
    {
        var uuid = nickName;
        PlayerPrefsMgr.SetString(AccountPrefsType.Uuid.ToString(), uuid);
        var key = $"{AccountPrefsType.LocalData}_{uuid}";

        // Starting account: Oid -1, no gold or jewels, skin 40001, and no maps, unlocks, gacha
        // boxes or items.
        var localAccountData = new LoginResponse()
        {
            BaseErrorCode = "LocalUser",
            Oid = -1,
            Uuid = uuid,
            Nickname = nickName,
            Gold = 0,
            Jewel = 0,
            UserSkinDatas = new int[] { 40001 },
            UserMapDatas = null,
            UserMapUnlockDatas = null,
            UserGachaBoxDatas = null,
            UserItemDatas = null
        };
        var jsonData = ClassSerializer.ToJson(localAccountData);
        PlayerPrefsMgr.SetString(key, jsonData);

        return uuid;
    }

    /// <summary>
    /// 이 메서드는 게임 끝날 때 등과 같이 변경 사항이 생길 때마다 호출되어야 한다
    /// </summary>
    public LoginResponse SaveLocalAccountData()
    {
        // Null means nothing was written: there is no account object, or the uuid or nickname is
        // empty, as before any load.
        if (_accountData == null)
        { 
            return null;
        }

        if (string.IsNullOrEmpty(_accountData.Uuid) || string.IsNullOrEmpty(_accountData.Nickname))
            return null;

        var key = $"{AccountPrefsType.LocalData}_{_accountData.Uuid}";

        // CurrentSkinId and CurrentMapId are not part of this JSON; they live in their own
        // PlayerPrefs keys.
        var localAccountData = new LoginResponse()
        {
            BaseErrorCode = "LocalUser",
            Oid = _accountData.Oid,
            Uuid = _accountData.Uuid,
            Nickname = _accountData.Nickname,
            Gold = _accountData.Gold,
            Jewel = _accountData.Jewel,
        };

        var skins = new List<int>();
        // Skin ids are kept encoded in memory and decoded here. The JSON therefore holds plain
        // ids, which AddSkinData encodes again on load.
        foreach (var skin in _accountData.UserSkinDatas)
            skins.Add(CryptMgr.Decode(skin.Value));
        localAccountData.UserSkinDatas = skins.ToArray();

        var maps = new List<UserMapData>();
        foreach (var map in _accountData.UserMapDatas)
            maps.Add(map.Value);
        localAccountData.UserMapDatas = maps.ToArray();

        var mapUnlocks = new List<int>();
        // The unlock collection holds map ids directly, so they are copied as they are.
        foreach (var unlocks in _accountData.UserMapUnlockDatas)
            mapUnlocks.Add(unlocks);
        localAccountData.UserMapUnlockDatas = mapUnlocks.ToArray();

        var userGachaBoxDatas = new List<UserGachaBoxData>();
        foreach (var userGacha in _accountData.UserGachaBoxDatas)
            userGachaBoxDatas.Add(userGacha.Value);
        localAccountData.UserGachaBoxDatas = userGachaBoxDatas.ToArray();

        var userItemDatas = new List<UserItemData>();
        foreach (var userItem in _accountData.UserItemDatas)
            userItemDatas.Add(userItem.Value);
        localAccountData.UserItemDatas = userItemDatas.ToArray();

        var jsonData = ClassSerializer.ToJson(localAccountData);
        PlayerPrefsMgr.SetString(key, jsonData);

        return localAccountData;
    }

    /// <summary>
    /// 이 메서드가 끝나면 로컬 데이터를 덮어씌우고 PlayerPrefs에 로드된 걸로 세이브된다
    /// </summary>
    /// <param name="uuid"></param>
    private bool LoadLocalAccountData(string uuid)
    {
        // Missing or empty JSON returns false and leaves the in-memory account unchanged.
        var key = $"{AccountPrefsType.LocalData}_{uuid}";
        var jsonData = PlayerPrefsMgr.GetString(key, null);
        if (string.IsNullOrEmpty(jsonData))
        { 
            return false;
        }

        var accountData = ClassSerializer.JsonTo<LoginResponse>(jsonData);
        _accountData = new AccountData();
        LoadAccountData(accountData);

        return true;
    }

    /// <summary>
    /// Passes every AccountPrefsType value, but SetPartialAccountData writes only CurrentSkinId and
    /// CurrentMapId.
    /// </summary>
    public void SavePlayerPrefs()
    { 
        if (_isInitialized)
        { 
            SetPartialAccountData(Enum.GetValues(typeof(AccountPrefsType)) as AccountPrefsType[], _accountData);
        }
    }

    public void SavePlayerPrefs(AccountPrefsType[] types)
    { 
        if (_isInitialized)
        { 
            SetPartialAccountData(types, _accountData);
        }
    }

    /// <summary>
    /// Only when CurrentSkinId has been saved does it read back every handled key, CurrentMapId
    /// included. Otherwise it returns false, so the caller picks a default skin.
    /// </summary>
    private bool LoadCurrentSkinId()
    { 
        if (PlayerPrefsMgr.HasKey(AccountPrefsType.CurrentSkinId.ToString()))
        { 
            GetPartialAccountData(Enum.GetValues(typeof(AccountPrefsType)) as AccountPrefsType[], ref _accountData);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only CurrentSkinId and CurrentMapId have cases. Other types, and null or empty arrays,
    /// change nothing, and a key missing from PlayerPrefs leaves its field as it was.
    /// </summary>
    private static void GetPartialAccountData(AccountPrefsType[] playerPrefsTypes, ref AccountData accountData)
    {
        if (playerPrefsTypes == null || playerPrefsTypes.Length == 0)
        { 
            return;
        }

        for (int i = 0; i < playerPrefsTypes.Length; i++)
        {
            var accountKey = playerPrefsTypes[i].ToString();
            switch (playerPrefsTypes[i])
            { 
                case AccountPrefsType.CurrentSkinId:
                {
                    if (PlayerPrefsMgr.HasKey(accountKey))
                    {
                        accountData.CurrentSkinId = PlayerPrefsMgr.GetInt(accountKey);
                    }
                    break;
                }
                case AccountPrefsType.CurrentMapId:
                {
                    if (PlayerPrefsMgr.HasKey(accountKey))
                    {
                        accountData.CurrentMapId = PlayerPrefsMgr.GetInt(accountKey);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Writes the selected ids as ints under the type names. A null or empty array, or a null
    /// account, writes nothing.
    /// </summary>
    private static void SetPartialAccountData(AccountPrefsType[] playerPrefsTypes, AccountData accountData)
    {
        if (playerPrefsTypes == null || playerPrefsTypes.Length == 0 || accountData == null)
        { 
            return;
        }

        for (int i = 0; i < playerPrefsTypes.Length; i++)
        {
            var accountKey = playerPrefsTypes[i].ToString();
            switch (playerPrefsTypes[i])
            { 
                case AccountPrefsType.CurrentSkinId:
                {
                    PlayerPrefsMgr.SetInt(accountKey, accountData.CurrentSkinId);
                    break;
                }
                case AccountPrefsType.CurrentMapId:
                {
                    PlayerPrefsMgr.SetInt(accountKey, accountData.CurrentMapId);
                    break;
                }
            }
        }
    }

    public int GetGold()
    { 
        return _accountData.Gold;
    }

    /// <summary>
    /// The amount is added as given, so a negative value subtracts.
    /// </summary>
    public void AddGold(int gold)
    {
        _accountData.Gold += gold;
    }

    public int GetJewel()
    { 
        return _accountData.Jewel;
    }

    public void AddJewel(int jewel)
    {
        _accountData.Jewel += jewel;
    }

    /// <summary>
    /// A map counts as locked until its id appears in the unlock list that UpdateMapUnlockData
    /// fills.
    /// </summary>
    public bool IsLocked(int mapId)
    {
        return !_accountData.UserMapUnlockDatas.Contains(mapId);
    }

    /// <summary>
    /// A map counts as cleared once it has an entry in the map dictionary, whatever that entry
    /// holds.
    /// </summary>
    public bool IsClear(int mapId)
    { 
        return _accountData.UserMapDatas.ContainsKey(mapId);
    }

    public bool IsMissionClear(int mapId)
    {
        if (IsClear(mapId))
        { 
            return _accountData.UserMapDatas[mapId].IsMissionClear;
        }
        return false;
    }

    public int GetCurrentMapId()
    {
        return _accountData.CurrentMapId;
    }

    /// <summary>
    /// -1 marks a map without a record.
    /// </summary>
    public int GetBestRecordMs(int mapId)
    {
        if (IsClear(mapId))
        { 
            return _accountData.UserMapDatas[mapId].BestRecordMs;
        }
        return -1;
    }

    /// <summary>
    /// One star per stored map whose mission is clear; three maps with two mission clears give 2.
    /// </summary>
    public int GetStarCount()
    { 
        var count = 0;
        foreach (var mapData in _accountData.UserMapDatas)
        { 
            if (mapData.Value.IsMissionClear)
            { 
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Written to PlayerPrefs right away, once Init has run.
    /// </summary>
    public void SetCurrentMapId(int mapId)
    {
        _accountData.CurrentMapId = mapId;
        SavePlayerPrefs(new AccountPrefsType[] { AccountPrefsType.CurrentMapId });
    }

    /// <summary>
    /// Entries with MapId 0 are ignored. Any other entry is inserted, or overwrites the one with
    /// the same MapId.
    /// </summary>
    public void UpdateMapData(UserMapData mapData)
    {
        if (mapData.MapId == 0)
        { 
            return;
        }

        if (_accountData.UserMapDatas.ContainsKey(mapData.MapId))
        {
            _accountData.UserMapDatas[mapData.MapId] = mapData;
        }
        else
        {
            _accountData.UserMapDatas.Add(mapData.MapId, mapData);
        }
    }

    /// <summary>
    /// Repeated unlocks are ignored, so each map id appears once.
    /// </summary>
    public void UpdateMapUnlockData(int mapId)
    {
        if (_accountData.UserMapUnlockDatas.Contains(mapId))
        { 
            return;
        }
        _accountData.UserMapUnlockDatas.Add(mapId);
    }

    public int GetCurrentSkinId()
    {
        return _accountData.CurrentSkinId;
    }

    /// <summary>
    /// Also written to PlayerPrefs through GameMgr.AccountMgr.SavePlayerPrefs, with only the
    /// CurrentSkinId type.
    /// </summary>
    public void SetCurrentSkinId(int skinId)
    {
        _accountData.CurrentSkinId = skinId;
        GameMgr.AccountMgr.SavePlayerPrefs(new AccountPrefsType[] { AccountPrefsType.CurrentSkinId });
    }

    /// <summary>
    /// Looks up the key from SkinData.GetKey, the same key AddSkinData stores under.
    /// </summary>
    public bool HasSkin(int skinId)
    {
        return _accountData.UserSkinDatas.ContainsKey(SkinData.GetKey(skinId));
    }

    /// <summary>
    /// Already-owned skins are ignored. A new skin is stored encoded, and when it is not being
    /// restored and the user is authenticated, the skins achievement gets 2 incremental steps.
    /// </summary>
    public void AddSkinData(int skinId, bool isInitialize = false)
    {
        if (_accountData.UserSkinDatas.ContainsKey(SkinData.GetKey(skinId)))
        { 
            return;
        }

        _accountData.UserSkinDatas.Add(SkinData.GetKey(skinId), CryptMgr.Encode(skinId));

        if (!isInitialize && Social.localUser.authenticated)
        {
            Persistent.AchievementMgr.ReportProgress("ACHIEVEMENT_ID_SKINS", 2f, true);
        }
    }

    public Dictionary<int, int> GetUserSkinDatas()
    {
        return _accountData.UserSkinDatas;
    }

    /// <summary>
    /// Reads the stored entry, changes its Amount and stores it again under the same key. Owning 2
    /// of a box and adding 3 stores 5; an unknown box starts at the given amount.
    /// </summary>
    public void AddGachaData(int gachaBoxId, int amount = 1)
    {
        var key = GachaBoxData.GetKey(gachaBoxId);
        if (_accountData.UserGachaBoxDatas.ContainsKey(key))
        {
            var count = _accountData.UserGachaBoxDatas[key].Amount;
            count += amount;

            var userGachaBoxData = _accountData.UserGachaBoxDatas[key];
            userGachaBoxData.Amount = count;
        
            _accountData.UserGachaBoxDatas[key] = userGachaBoxData;
        }
        else
        {
            var userGachaBoxData = new UserGachaBoxData()
            {
                GachaBoxId = gachaBoxId,
                Amount = amount
            };

            _accountData.UserGachaBoxDatas.Add(key, userGachaBoxData);
        }
    }

    /// <summary>
    /// Lowers the amount by one without going below zero: 1 becomes 0, and 0 stays 0 while true is
    /// still returned. Returns false only when no entry exists for the id.
    /// </summary>
    public bool UseGachaBox(int gachaBoxId)
    {
        if (_accountData.UserGachaBoxDatas.ContainsKey(gachaBoxId))
        {
            var amount = _accountData.UserGachaBoxDatas[gachaBoxId].Amount;
            amount = Math.Max(amount - 1, 0);

            var userGachaBoxData = _accountData.UserGachaBoxDatas[gachaBoxId];
            userGachaBoxData.Amount = amount;
        
            _accountData.UserGachaBoxDatas[gachaBoxId] = userGachaBoxData;

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// An unknown id yields a newly constructed UserGachaBoxData.
    /// </summary>
    public UserGachaBoxData GetUserGachaBoxData(int id)
    {
        if (_accountData.UserGachaBoxDatas.ContainsKey(id))
        {
            return _accountData.UserGachaBoxDatas[id];
        }
        return new UserGachaBoxData();
    }

    public Dictionary<int, UserGachaBoxData> GetUserGachaBoxData()
    {
        return _accountData.UserGachaBoxDatas;
    }

    /// <summary>
    /// Uses Dictionary.Add, so the key must not be present yet. It serves restores into a fresh
    /// account, while AddMiscItem merges amounts.
    /// </summary>
    public void AddItemData(UserItemData userItemData)
    {
        _accountData.UserItemDatas.Add(ItemData.GetKey(userItemData.ItemId), userItemData);
    }

    /// <summary>
    /// Misc items count as owned when any entry exists, and skin items check the skin they grant.
    /// Other types return false.
    /// </summary>
    public bool HasOnceItem(int itemId)
    {
        var itemData = GameMgr.DataMgr.ItemDataMgr.GetData(itemId);
        switch (itemData.Type)
        {
            case ItemData.ItemType.Misc:
            { 
                return _accountData.UserItemDatas.ContainsKey(ItemData.GetKey(itemId));
            }
            case ItemData.ItemType.Skin:
            { 
                return HasSkin(itemData.TypeItemId);
            }
        }
        return false;
    }

    /// <summary>
    /// Adds to an existing entry or creates one; holding 4 and adding 1 stores 5.
    /// </summary>
    private void AddMiscItem(int itemId, int amount)
    {
        var key = ItemData.GetKey(itemId);
        if (_accountData.UserItemDatas.ContainsKey(key))
        {
            var count = _accountData.UserItemDatas[key].Amount;
            count += amount;

            var userItemData = _accountData.UserItemDatas[key];
            userItemData.Amount = count;

            _accountData.UserItemDatas[key] = userItemData;
        }
        else
        {
            var userItemData = new UserItemData()
            {
                ItemId = itemId,
                Amount = amount
            };

            _accountData.UserItemDatas.Add(key, userItemData);
        }
    }

    /// <summary>
    /// Routes by item type. The amount is ignored for skins, and types without a case add nothing.
    /// </summary>
    public void AddItem(ItemData itemData, int amount)
    {
        switch (itemData.Type)
        { 
            case ItemData.ItemType.Misc:
            {
                AddMiscItem(itemData.ID, amount);
                break;
            }
            case ItemData.ItemType.Skin:
            {
                GameMgr.AccountMgr.AddSkinData(itemData.TypeItemId);
                break;
            }
            case ItemData.ItemType.GachaBox:
            {
                GameMgr.AccountMgr.AddGachaData(itemData.TypeItemId, amount);
                break;
            }
            case ItemData.ItemType.Gold:
            {
                GameMgr.AccountMgr.AddGold(amount);
                break;
            }
            case ItemData.ItemType.Jewel:
            {
                GameMgr.AccountMgr.AddJewel(amount);
                break;
            }
        }
    }

    /// <summary>
    /// Raises the maps and skins achievements to 2 steps per stored map and per skin beyond the
    /// first, reporting only the gap. Nothing happens unless the user is authenticated.
    /// </summary>
    public void UpdateAchievementData()
    {
        if (!Social.localUser.authenticated)
        { 
            return;
        }

        // Any exception, such as an achievement id missing from the loaded cache, is swallowed and
        // ends the update.
        try
        {
            var count = _accountData.UserMapDatas.Count;
            if (0 < count)
            {
                // Example: if percentCompleted times 100 gives 4 and 3 maps are stored, the target
                // is 6, so 2 steps are reported.
                ulong preProgress = (ulong)(Persistent.AchievementMgr.Achievements["ACHIEVEMENT_ID_MAPS"].percentCompleted * 100);
                ulong targetProgress = (ulong)((double)count * 2);
                if (preProgress < targetProgress)
                { 
                    Persistent.AchievementMgr.ReportProgress("ACHIEVEMENT_ID_MAPS", (float)(targetProgress - preProgress), true);
                }
            }

            count = _accountData.UserSkinDatas.Count;
            // The first skin is not counted: 4 skins give 3, a target of 6.
            if (1 < count)
            {
                count--;
                ulong preProgress = (ulong)(Persistent.AchievementMgr.Achievements["ACHIEVEMENT_ID_SKINS"].percentCompleted * 100);
                ulong targetProgress = (ulong)((double)count * 2);
                if (preProgress < targetProgress)
                {
                    Persistent.AchievementMgr.ReportProgress("ACHIEVEMENT_ID_SKINS", (float)(targetProgress - preProgress), true);
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
