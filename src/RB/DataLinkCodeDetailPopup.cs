/*
 * Lets the player request a data link code from the server and shows it with a countdown until it
 * expires. Two player-prefs entries hold the state: the code (or the text "Init" when none exists)
 * and the request time in ticks. CodeGenRequest stores both on success and restarts UpdateUI.
 * UpdateUI shows the code and refreshes the remaining time each second until the configured
 * interval has passed; then Reset clears both entries and brings the generate button back.
 */
using System;
using System.Collections;
using Common;
using RB;
using UnityEngine;
using UnityEngine.UI;

namespace RB
{
public class DataLinkCodeDetailPopup : BasePopup
{
    /// <summary>
    /// The enum names, via ToString, are the player-prefs keys.
    /// </summary>
    public enum DataLinkCodePrefsType
    {
        DataLinkCode,
        DataLinkCodeRequestTime,
    }

    public enum State
    {
        Init,
        Generated,
    }

    public State DataLinkCodeState;
    public GameObject GenerateButton;

    public GameObject DataLinkCodeRoot;
    public Text DataLinkCodeInfoText;
    public Text DataLinkCodeText;

    /// <summary>
    /// UpdateUI is started by name so the string overload of StopCoroutine can stop a countdown
    /// already running before a new one starts.
    /// </summary>
    public void Init()
    {
        StopCoroutine("UpdateUI");
        StartCoroutine("UpdateUI");
    }

    private void Reset()
    {
        PlayerPrefsMgr.SetString(DataLinkCodePrefsType.DataLinkCode.ToString(),
                                 State.Init.ToString());

        PlayerPrefsMgr.SetLong(DataLinkCodePrefsType.DataLinkCodeRequestTime.ToString(), 0);

        DataLinkCodeInfoText.text = string.Format(TextLoader.GetText("UI_DataLinkCodeGenDesc"),
                                                  TextLoader.GetText("UI_DataLinkCodeGenTime"));

        DataLinkCodeState = State.Init;
    }

    public IEnumerator UpdateUI()
    {
        string code = PlayerPrefsMgr.GetString(DataLinkCodePrefsType.DataLinkCode.ToString(), State.Init.ToString());
        // The stored value is compared with the sentinel "Init"; anything else counts as a
        // generated code.
        bool isGenerated = !State.Init.ToString().Equals(code);

        GenerateButton.SetActive(!isGenerated);
        DataLinkCodeRoot.SetActive(isGenerated);

        if (isGenerated)
        {
            DataLinkCodeText.text = code;

            while (true)
            {
                TimeSpan requestedTs
                    = TimeSpan.FromTicks(PlayerPrefsMgr.GetLong(DataLinkCodePrefsType.DataLinkCodeRequestTime.ToString(), 0));

                TimeSpan currentTs
                    = TimeSpan.FromTicks(DateTime.Now.Ticks);

                // Remaining time is the interval in seconds minus the time since the request. For
                // example, an interval of 600 s with a request 120 s ago leaves 480 s, shown as
                // "08:00".
                TimeSpan remainTs
                    = TimeSpan.FromSeconds(GameMgr.ClientConfigData.DataLinkCodeInterval) - (currentTs - requestedTs);

                if (0 < remainTs.Ticks)
                {
                    // The remaining ticks are turned into a DateTime only to format minutes and
                    // seconds.
                    DateTime date = new DateTime(remainTs.Ticks);
                    DataLinkCodeInfoText.text
                        = string.Format(TextLoader.GetText("UI_DataLinkCodeGenDesc"),
                                        date.ToString("mm:ss"));
                }
                else
                {
                    Reset();

                    GenerateButton.SetActive(true);
                    DataLinkCodeRoot.SetActive(false);

                    yield break;
                }

                yield return CoroutineMgr.While(1f);
            }
        }
        else
        {
            Reset();
        }
    }

    public void OnCancel()
    {
        PopDown();
    }

    public void OnOpen()
    {
        Init();
        PopUp();
    }

    public void OnRequestDataLinkCodeGen()
    {
        StartCoroutine(CodeGenRequest());
    }

    private IEnumerator CodeGenRequest()
    {
        Persistent.LoadingMgr.StartNetworkLoading();
        ConnectionMgr cm = Persistent.ConnectionMgr;

        DataLinkCodeRequest request = new DataLinkCodeRequest();
        request.Uuid = GameMgr.AccountMgr.GetUuid();

        yield return cm.Request(request,
                                delegate (DataLinkCodeResponse response)
                                {
                                    PlayerPrefsMgr.SetString(DataLinkCodePrefsType.DataLinkCode.ToString(), response.Code);

                                    TimeSpan nowTs = TimeSpan.FromTicks(DateTime.Now.Ticks);
                                    PlayerPrefsMgr.SetLong(DataLinkCodePrefsType.DataLinkCodeRequestTime.ToString(),
                                                           nowTs.Ticks);

                                    DataLinkCodeState = State.Generated;
                                    // Started by name, matching Init, so a later Init can stop
                                    // this countdown.
                                    StartCoroutine("UpdateUI");
                                    Persistent.LoadingMgr.StopNetworkLoading();

                                    AnalyticsMgr.LogEvent("DataLink", "GenCode", "Done", 1);
                                },
                                delegate (DataLinkCodeResponse response)
                                {
                                    Persistent.LoadingMgr.StopNetworkLoading();
                                    AnalyticsMgr.LogEvent("DataLink", "GenCode", "Failed", 0);
                                });
    }
}
} // namespace RB
