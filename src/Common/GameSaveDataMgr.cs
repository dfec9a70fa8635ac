/*
 * Saves, loads and probes one named Play Games saved game as byte arrays, and shows the localized
 * info popups that report the outcome. Init must run first, because SaveData, LoadData and
 * IsExistData all go through the cached client. Each of those coroutines first opens the file
 * through OpenFile, then commits or reads, and before each next step it waits for a callback flag
 * through CoroutineMgr.While with a limit of 20. Results come back only through the caller's
 * callbacks, and save and load outcomes are also logged to analytics.
 */
using System;
using System.Collections;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using WebSocketSharp;
using Object = UnityEngine.Object;

namespace Common
{
    /// <summary>
    /// Not a MonoBehaviour, so its coroutines and popups must be started by a host object; the
    /// popup methods use Persistent.Instance for this.
    /// </summary>
    public class GameSaveDataMgr
    {
        public GameSaveDataMgr()
        {
        }

        /// <summary>
        /// Stays null until Init runs, so calling SaveData, LoadData or IsExistData before Init
        /// throws a NullReferenceException.
        /// </summary>
        private ISavedGameClient _client;

        public void Init()
        {
            _client = PlayGamesPlatform.Instance.SavedGame;
        }

        /// <summary>
        /// Opens the file, stamps new metadata, commits saveData and then calls exactly one of the
        /// callbacks. onSuccess is invoked without a null check, so it must be supplied; onFailed
        /// may be null.
        /// </summary>
        public IEnumerator SaveData(string dataName, byte[] saveData, Action onSuccess, Action onFailed)
        {
            // Open File
            bool isFinished = false;
            // Starts as TimeoutError, so if no callback has updated it when the wait ends, the
            // failure branch runs.
            SavedGameRequestStatus status = SavedGameRequestStatus.TimeoutError;
            ISavedGameMetadata game = null;

            // The lambda writes the coroutine's locals, and the condition passed to
            // CoroutineMgr.While polls the same isFinished flag.
            OpenFile(dataName, (result, resultStatus, resultGame) =>
            {
                isFinished = result;
                status = resultStatus;
                game = resultGame;
            });

            // Open File Delay 20s
            yield return CoroutineMgr.While(20, null, null, () => isFinished);

            if (status == SavedGameRequestStatus.Success)
            {
                // Set the metadata
                TimeSpan now = TimeSpan.FromTicks(DateTime.Now.Ticks);

                // Set the properties
                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
                // The played time is the current wall clock in ticks, so a later save carries a
                // larger value. OpenFile resolves conflicts by longest playtime, which therefore
                // favours the most recent commit.
                builder = builder.WithUpdatedPlayedTime(now).WithUpdatedDescription("Saved game at " + DateTime.Now);

                // Must be reset, because the flag is still true from the open step and the next
                // wait would otherwise end at once.
                isFinished = false;


                _client.CommitUpdate(game, builder.Build(), saveData, (resultStatus, resultGame) =>
                {
                    isFinished = true;
                    status = resultStatus;
                    game = resultGame;
                });
                yield return CoroutineMgr.While(20, null, null, () => isFinished);

                if (status == SavedGameRequestStatus.Success)
                {
                    AnalyticsMgr.LogEvent("DataLink", "Save", "Done", 1L);
                    onSuccess();
                    yield break;
                }
            }

            // Reached when the open step fails or times out, and also when the commit does.
            AnalyticsMgr.LogEvent("DataLink", "Save", "Failed", 0L);
            if (onFailed != null)
            {
                onFailed();
            }
        }

        /// <summary>
        /// Opens the file, reads its bytes and passes them to onSuccess, or calls onFailed on any
        /// open, read or content failure. onSuccess must not be null.
        /// </summary>
        public IEnumerator LoadData(string dataName, Action<byte[]> onSuccess, Action onFailed)
        {
            // Open File
            bool isFinished = false;
            SavedGameRequestStatus status = SavedGameRequestStatus.TimeoutError;
            ISavedGameMetadata game = null;
            byte[] data = null;

            OpenFile(dataName, (result, resultStatus, resultGame) =>
            {
                isFinished = result;
                status = resultStatus;
                game = resultGame;
            });

            // Open File Delay 20s
            yield return CoroutineMgr.While(20, null, null, () => isFinished);

            if (status == SavedGameRequestStatus.Success)
            {
                // Read Data
                isFinished = false;
                // Uses the metadata handle returned by the open step, so it only runs after that
                // step reported Success.
                _client.ReadBinaryData(game, (resultStatus, resultData) =>
                {
                    isFinished = true;
                    status = resultStatus;
                    data = resultData;
                });
                // Read Data Delay 20s
                yield return CoroutineMgr.While(20, null, null, () => isFinished);

                if (status == SavedGameRequestStatus.Success)
                {
                    // Data that decodes to an empty UTF-8 string counts as no save. For example, a
                    // zero-length array goes to the failure path, not to onSuccess. IsNullOrEmpty
                    // here is websocket-sharp's string extension.
                    if (!Encoding.UTF8.GetString(data).IsNullOrEmpty())
                    {
                        AnalyticsMgr.LogEvent("DataLink", "Load", "Done", 1L);
                        onSuccess(data);
                        yield break;
                    }
                    else
                    {
                        status = SavedGameRequestStatus.InternalError;
                    }
                }
            }

            // A single failure event covers open failure, read failure, timeout and empty data
            // alike.
            AnalyticsMgr.LogEvent("DataLink", "Load", "Failed", 0L);
            if (onFailed != null)
            {
                onFailed();
            }
        }


        /// <summary>
        /// Reports true only when the open and the read both succeed and the bytes decode to a
        /// non-empty string. Errors and timeouts also report false, so false does not separate a
        /// missing save from a failed request. onFinished must not be null.
        /// </summary>
        public IEnumerator IsExistData(string dataName, Action<bool> onFinished)
        {
            // Open File
            bool isFinished = false;
            SavedGameRequestStatus status = SavedGameRequestStatus.TimeoutError;
            ISavedGameMetadata game = null;
            byte[] data = null;
            bool isExist = false;
            OpenFile(dataName, (result, resultStatus, resultGame) =>
            {
                isFinished = result;
                status = resultStatus;
                game = resultGame;
            });

            // Open File Delay 20s
            yield return CoroutineMgr.While(20, null, null, () => isFinished);

            if (status == SavedGameRequestStatus.Success)
            {
                // Read Data
                isFinished = false;
                _client.ReadBinaryData(game, (resultStatus, resultData) =>
                {
                    isFinished = true;
                    status = resultStatus;
                    data = resultData;
                });
                // Read Data Delay 20s
                yield return CoroutineMgr.While(20, null, null, () => isFinished);

                if (status == SavedGameRequestStatus.Success)
                {
                    if (!Encoding.UTF8.GetString(data).IsNullOrEmpty())
                    {
                        isExist = true;
                    }
                    else
                    {
                        isExist = false;
                    }
                }
            }

            // Always called exactly once, whichever branch was taken.
            onFinished(isExist);
        }

        public void OnSaveDataSuccess()
        {
        }

        public void OnSaveDataFailed()
        {
        }

        public void OnLoadDataSuccess(string saveData)
        {
        }

        public void OnLoadDataFailed()
        {
        }

        public void OnIsExistDataSuccess()
        {
        }

        public void OnIsExistDataFailed()
        {
        }

        /// <summary>
        /// Each popup is launched as a coroutine on the Persistent instance and uses CanNotCancel,
        /// so the player must confirm it with OK.
        /// </summary>
        public void SaveDataSuccessPopup()
        {
            Persistent.Instance.StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor
            {
                // UI_Information
                Type = GeneralPopup.GeneralPopupType.Info,
                Property = BasePopup.PopupProperty.CanNotCancel,
                Title = TextLoader.GetText("UI_Information"),
                Content = TextLoader.GetText("UI_SaveDataComplete")
            }));
        }

        public void LoadDataSuccessPopup()
        {
            Persistent.Instance.StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor
            {
                // UI_Information
                Type = GeneralPopup.GeneralPopupType.Info,
                Property = BasePopup.PopupProperty.CanNotCancel,
                Title = TextLoader.GetText("UI_Information"),
                Content = TextLoader.GetText("UI_LoadDataComplete")
            }));
        }

        /// <summary>
        /// Confirming this popup calls Persistent.Instance.ApplicationQuit, which ends the session
        /// right after a load.
        /// </summary>
        public void LoadDataSuccessAndQuitPopup()
        {
            Persistent.Instance.StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor
            {
                // UI_Information
                Type = GeneralPopup.GeneralPopupType.Info,
                Property = BasePopup.PopupProperty.CanNotCancel,
                Title = TextLoader.GetText("UI_Information"),
                Content = TextLoader.GetText("UI_LoadDataCompleteAndQuit"),
                OnOk = Persistent.Instance.ApplicationQuit
            }));
        }

        public void SaveDataFailedPopup()
        {
            Persistent.Instance.StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor
            {
                // UI_Information
                Type = GeneralPopup.GeneralPopupType.Info,
                Property = BasePopup.PopupProperty.CanNotCancel,
                Title = TextLoader.GetText("UI_Information"),
                Content = TextLoader.GetText("UI_SaveDataFailedAndroid")
            }));
        }

        public void LoadDataFailedPopup()
        {
            Persistent.Instance.StartCoroutine(GeneralPopup.Popup(new GeneralPopupConstructor
            {
                // UI_Information
                Type = GeneralPopup.GeneralPopupType.Info,
                Property = BasePopup.PopupProperty.CanNotCancel,
                Title = TextLoader.GetText("UI_Information"),
                Content = TextLoader.GetText("UI_LoadDataFailedAndroid")
            }));
        }

        /// <summary>
        /// Shared open step for all three coroutines. It reads from the cache or the network and
        /// resolves conflicts automatically by the longest played time. The callback always passes
        /// true as its first argument, so isFinished becomes true once the plugin answers, whatever
        /// the status.
        /// </summary>
        private void OpenFile(string dataName, Action<bool, SavedGameRequestStatus, ISavedGameMetadata> onFinished)
        {
            _client.OpenWithAutomaticConflictResolution(dataName, DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime,
                (status, game) => { onFinished(true, status, game); });
        }

        /// <summary>
        /// Reads the client from PlayGamesPlatform directly instead of _client, so it does not
        /// depend on Init. It lists at most five saves, with no button for creating a new save, and
        /// routes the choice to OnSavedGameSelected.
        /// </summary>
        public void ShowSelectUI()
        {
            uint maxNumToDisplay = 5;
            bool newButton = false;
            bool savedButton = true;

            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.ShowSelectSavedGameUI("Select saved game",
                maxNumToDisplay,
                newButton,
                savedButton,
                OnSavedGameSelected);
        }

        private void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
        {
            if (status == SelectUIStatus.SavedGameSelected)
            {
            }
        }


        private Texture2D GetScreenshot()
        {
            Texture2D snap = new Texture2D(1024, 700);
            snap.ReadPixels(
                new Rect(0, 0, Screen.width, Screen.width / 1024 * 700), 0, 0);
            return snap;
        }
    }
}
